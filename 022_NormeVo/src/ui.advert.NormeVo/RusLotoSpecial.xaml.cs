/*
 * Page offering four special-draw RusLoto tickets, of which the user picks one. Ticket data
 * arrives later: the host calls StopWait, which queues RedrawTickets on the UI thread to lay out
 * each ticket's numbers, restore or randomly choose a selection and request a one-time caption
 * sound. All requests to the host go through the onControlButtonClick event; Message or Sound is
 * set just before raising it so the handler can read them. The chosen ticket's key becomes
 * Combination.
 */
using BellaTro.Draws;
using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.Static;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.advert.NormeVo
{
    public partial class RusLotoSpecial : Page, ILotteryPage
    {
        public string Message { get; private set; }
        public LotterySound Sound { get; private set; }

        private RadioButton[] Tickets { get; set; }
        private string TicketNumber { get; set; }
        private Grid[] TicketGrids { get; set; }
        private bool CaptionWasPlayed { get; set; }

        private bool Randomize { get; set; }

        public RusLotoSpecial(bool randomize = false)
        {
            InitializeComponent();

            Message = string.Empty;
            // A randomized page counts its caption as already played, so no SelectTicket sound is
            // requested when a ticket is auto-picked.
            CaptionWasPlayed = Randomize = randomize;

            SumPnl.Visibility = Visibility.Hidden;

            DrawNumberTxt.Text = $"Новогодний тираж\n№{GameHelper.RusLotoSpecialDrawNumber}";

            LoteryImageLoader.SetImage(GameImg, "ticket//Special.png", Visibility.Visible);
            LoteryImageLoader.SetImage(LogoImg, "button//Logo.png", Visibility.Visible);
            LoteryImageLoader.SetImage(ExitImg, "button//Back.png", Visibility.Visible);
            LoteryImageLoader.SetImage(RefreshImg, "button//Refresh.png", Visibility.Visible);

            // Buttons and grids are paired by index; RedrawTickets fills both arrays in the order
            // the draw's tickets enumerate.
            Tickets = new RadioButton[] { Ticket1, Ticket2, Ticket3, Ticket4 };
            TicketGrids = new Grid[] { Ticket1Grid, Ticket2Grid, Ticket3Grid, Ticket4Grid };
        }

        public string Combination => TicketNumber;
        /// <summary>
        /// Price is always the draw's minimum, with one draw and multiplier 1, so the cost equals
        /// MinPrice.
        /// </summary>
        public decimal CombinationCost => LotteryDraws.RusLotoDraw.MinPrice;
        public long DrawNumber => GameHelper.RusLotoSpecialDrawNumber;
        public int Multiplier => 1;
        public int DrawsCount => 1;

        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<NormeVoControlButton> onControlButtonClick;
        public event Action<ControlButton> OnControlButtonClick;
        public event Action<GUIModel.Model.GUIElement> OnUIElementClick;

        /// <summary>
        /// BeginInvoke only queues the redraw, so this may be called from any thread and returns
        /// before the tickets are drawn.
        /// </summary>
        public void StopWait() => Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
        {
            RedrawTickets();
        }));

        private void RedrawTickets()
        {
            try
            {
                // Exactly as many tickets as buttons (four) are required; throwing here routes to
                // the catch, which reports the failure to the host.
                if (LotteryDraws.RusLotoDraw.Tickets == null || LotteryDraws.RusLotoDraw.Tickets.Count != Tickets.Length)
                    throw new Exception();

                var index = 0;

                foreach (var t in LotteryDraws.RusLotoDraw.Tickets)
                {
                    var row = 0;
                    var maxNumber = 0;
                    // Both '*' and '#' act as separators; an empty or non-numeric piece makes
                    // int.Parse throw, which lands in the catch.
                    var numbers = t.Value.Trim().Replace('*', '#').Split('#').Select(int.Parse).ToArray();

                    Tickets[index].Tag = t.Key;
                    TicketGrids[index].Children.Clear();

                    foreach (var number in numbers)
                    {
                        // Numbers within a row ascend, so a drop starts a new row. Row 3 is
                        // skipped, so rows run 0,1,2 then 4,5,6; e.g. 5, 23, 1 puts 5 and 23 in
                        // row 0 and 1 in row 1.
                        if (number < maxNumber)
                        {
                            row++;

                            if (row == 3)
                                row++;
                        }

                        var label = new Label
                        {
                            Content = number.ToString().PadLeft(2, '0'),
                            Margin = new Thickness(-5),
                            HorizontalAlignment = HorizontalAlignment.Center,
                            VerticalAlignment = VerticalAlignment.Center,
                            FontWeight = FontWeights.Normal,
                            FontSize = 14
                        };

                        TicketGrids[index].Children.Add(label);
                        Grid.SetRow(label, row);
                        // Column is the tens digit: 23 goes to column 2 and 90 to column 9.
                        Grid.SetColumn(label, number / 10);

                        maxNumber = number;
                    }

                    index++;
                }

                // Checking a throwaway button in group "Ticket" clears the check from the other
                // buttons of that group; removing it afterwards leaves nothing selected.
                var radioButton = new RadioButton { GroupName = "Ticket" };
                LotteryGrd.Children.Add(radioButton);
                radioButton.IsChecked = true;
                LotteryGrd.Children.Remove(radioButton);
                radioButton = null;

                TicketNumber = string.Empty;
                SumPnl.Visibility = Visibility.Hidden;
                NextBtn.Opacity = 0.6;

                // After a refresh, the earlier choice is reselected only if its number still
                // matches one of the new tags.
                if (!string.IsNullOrEmpty(LotteryCurrentGame.Combination))
                {
                    if (LotteryCurrentGame.Combination == Ticket1.Tag.ToString())
                        TicketMouseDown(Ticket1, null);
                    else if (LotteryCurrentGame.Combination == Ticket2.Tag.ToString())
                        TicketMouseDown(Ticket2, null);
                    else if (LotteryCurrentGame.Combination == Ticket3.Tag.ToString())
                        TicketMouseDown(Ticket3, null);
                    else if (LotteryCurrentGame.Combination == Ticket4.Tag.ToString())
                        TicketMouseDown(Ticket4, null);
                }

                // Runs after the restore, so a random pick overrides it. AutoBet is set after
                // TicketMouseDown because that method resets it to false. Clearing Randomize
                // limits this to the first successful redraw.
                if (Randomize)
                {
                    var ticketIndex = new Random().Next(4);

                    switch (ticketIndex)
                    {
                        case 0: TicketMouseDown(Ticket1, null); break;
                        case 1: TicketMouseDown(Ticket2, null); break;
                        case 2: TicketMouseDown(Ticket3, null); break;
                        default: TicketMouseDown(Ticket4, null); break;
                    }

                    LotteryCurrentGame.AutoBet = true;
                    Randomize = false;
                }

                // The caption sound is requested at most once per page instance.
                if (!CaptionWasPlayed)
                {
                    CaptionWasPlayed = true;
                    PlaySound(LotterySound.SelectTicket);
                }

                RefreshBtn.Opacity = 1;
                WaitPnl.Visibility = Visibility.Hidden;
            }
            catch
            {
                // The host reads Message when it handles the Message button.
                Message = "Не удалось получить билеты";
                ControlButtonClick(NormeVoControlButton.Message);
            }
        }

        private void ControlButtonClick(NormeVoControlButton cb)
        {
            onControlButtonClick?.Invoke(cb);
        }

        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Next is only forwarded when a ticket is selected and the cost lies in (0,
            // MaxTicketSum].
            if (CombinationCost <= decimal.Zero || CombinationCost > NormeVoLimit.MaxTicketSum || string.IsNullOrEmpty(Combination) || DrawsCount < 1 || Multiplier < 1)
                return;

            ControlButtonClick(NormeVoControlButton.Next);
        }

        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Back);
        }

        private void Refresh_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opacity doubles as an enabled flag: it drops to 0.6 here and returns to 1 only when
            // RedrawTickets succeeds, so repeated refreshes are ignored while waiting.
            if (RefreshBtn.Opacity != 1)
                return;

            TicketNumber = string.Empty;
            NextBtn.Opacity = RefreshBtn.Opacity = 0.6;
            WaitPnl.Visibility = Visibility.Visible;
            ControlButtonClick(NormeVoControlButton.Refresh);
        }

        /// <summary>
        /// Shared by clicks and by RedrawTickets' programmatic selection, which passes e as null; e
        /// is never read.
        /// </summary>
        private void TicketMouseDown(object sender, RoutedEventArgs e)
        {
            var ticket = (RadioButton)sender;

            ticket.IsChecked = true;
            TicketNumber = ticket.Tag.ToString();
            SumTxt.Text = $"{LotteryDraws.RusLotoDraw.MinPrice:N0} P";
            TicketTxt.Text = $"№{ticket.Tag.ToString()}";
            SumPnl.Visibility = Visibility.Visible;
            NextBtn.Opacity = 1;
            LotteryCurrentGame.AutoBet = false;
        }

        private void PlaySound(LotterySound sound)
        {
            // Sound must be set before the event fires so the host plays the right one.
            Sound = sound;
            ControlButtonClick(NormeVoControlButton.PlaySound);
        }
    }
}
