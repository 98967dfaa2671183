/*
 * Lets the user pick one of four Bingo-75 tickets for a chosen draw and passes that choice to the
 * host page. The constructor builds the draw list, jackpot text and images, and pairs each ticket
 * radio button with its number grid. When the host calls StopWait, RedrawTickets lays out the
 * tickets from LotteryDraws.Bingo75Draw and clears the selection. It then restores an earlier
 * choice from LotteryCurrentGame or picks one at random. Next, Back, Refresh, message and sound
 * requests go out through onControlButtonClick. Message or Sound is set before the event is
 * raised, so handlers can read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using BellaTro.Draws;
using BellaTro.Enums;
using BellaTro.Static;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using GUIModel.Model;

namespace ui.advert.NormeVo
{
    /// <summary>Логика взаимодействия для Bingo75.xaml</summary>
    public partial class Bingo75 : Page, ILotteryPage
    {
        /// <summary>
        /// Single channel to the host for every page action; ControlButtonClick raises it only when
        /// a handler is attached.
        /// </summary>
        public event Action<NormeVoControlButton> onControlButtonClick;

        /// <summary>Текст для покупок</summary>
        public string Message { get; private set; }
        
        /// <summary>Воспроизведение звука</summary>
        public LotterySound Sound { get; private set; }

        /// <summary>Выбираемые билеты</summary>
        private RadioButton[] Tickets { get; set; }
        /// <summary>Выбранный билет</summary>
        private string TicketNumber { get; set; }
        /// <summary>Сетки для билетов</summary>
        private Grid[] TicketGrids { get; set; }

        /// <summary>Нужно ли доиграть звук при первом выборе билета</summary>
        private bool CaptionWasPlayed { get; set; }

        /// <summary>
        /// When true, the next successful RedrawTickets picks a random ticket and sets AutoBet,
        /// then clears this flag, so it happens once.
        /// </summary>
        private bool Randomize { get; set; }

        /// <summary>Конструктор</summary>
        public Bingo75(bool randomize = false)
        {
            InitializeComponent();
            Message = string.Empty;
            // A randomized page starts with the caption treated as played, so the select-ticket
            // sound is skipped; otherwise it plays on the first successful redraw.
            CaptionWasPlayed = Randomize = randomize;

            // Stays hidden until TicketMouseDown shows the price for a chosen ticket.
            SumPnl.Visibility = Visibility.Hidden;

            // The Tag holds the draw number; the DrawNumber property reads it back from the
            // selected item.
            var onedraw = new ComboBoxItem { Tag = LotteryDraws.Bingo75Draw.DrawNumber };
            var onestack = new StackPanel { Orientation = Orientation.Vertical };
            onestack.Children.Add(new TextBlock { Text = "Тираж №" + LotteryDraws.Bingo75Draw.DrawNumber });
            onestack.Children.Add(new TextBlock { Text = LotteryDraws.Bingo75Draw.DrawTime.ToShortDateString() });
            onedraw.Content = onestack;
            DrawsCombo.Items.Add(onedraw);
            DrawsCombo.SelectedIndex = 0;

            // An extra draw is added only if no listed item's Tag has the same text, so a key
            // equal to the current draw number is not shown twice.
            if (LotteryDraws.Bingo75Draw.OtherDraws != null && LotteryDraws.Bingo75Draw.OtherDraws.Count > 0)
            {
                foreach (var i in LotteryDraws.Bingo75Draw.OtherDraws)
                {
                    bool find = true;
                    foreach (ComboBoxItem j in DrawsCombo.Items)
                    {
                        if (j.Tag.ToString() == i.Key.ToString()) { find = false; break; };
                    }
                    if (find)
                    {
                        onedraw = new ComboBoxItem { Tag = i.Key };
                        onestack = new StackPanel { Orientation = Orientation.Vertical };
                        onestack.Children.Add(new TextBlock { Text = "Тираж №" + i.Key, FontWeight = FontWeights.Regular, FontFamily = new FontFamily("Roboto"), FontSize = 19d, TextWrapping = TextWrapping.NoWrap });
                        onestack.Children.Add(new TextBlock { Text = i.Value.ToShortDateString(), FontWeight = FontWeights.Regular, FontFamily = new FontFamily("Roboto"), FontSize = 19d, TextWrapping = TextWrapping.NoWrap });
                        onedraw.Content = onestack;
                        DrawsCombo.Items.Add(onedraw);
                    }
                }
            }
            // Attached after the initial selection, so filling the list does not clear AutoBet;
            // later selection changes, including those made by RedrawTickets, do.
            DrawsCombo.SelectionChanged += ComboBoxChanged;

            // The jackpot is shown only when there is exactly one positive value; N0 groups
            // thousands and drops decimals, e.g. 5000000 becomes "5 000 000" under a Russian
            // culture.
            if (LotteryDraws.Bingo75Draw.Jackpot.Length == 1 && LotteryDraws.Bingo75Draw.Jackpot[0] > 0)
            {
                JackpotTxt.Text = string.Format("Суперприз\n{0:N0} Р", LotteryDraws.Bingo75Draw.Jackpot[0]);
            }
            else
            {
                JackpotTxt.Text = string.Empty;
            }

            LoteryImageLoader.SetImage(GameImg, "logos//Bingo75.png");
            LoteryImageLoader.SetImage(LogoImg, "button//Logo.png");
            LoteryImageLoader.SetImage(ExitImg, "button//Back.png");
            LoteryImageLoader.SetImage(RefreshImg, "button//Refresh.png");

            // The two arrays share indexes, so the n-th ticket from the draw data sets
            // Tickets[n]'s Tag and fills TicketGrids[n].
            Tickets = new[] { Ticket1, Ticket2, Ticket3, Ticket4 };
            TicketGrids = new[] { Ticket1Grid, Ticket2Grid, Ticket3Grid, Ticket4Grid };
        }


        /// <summary>Выбранные билеты</summary>
        public string Combination { get { return TicketNumber; } }

        /// <summary>Стоимость комбинации</summary>
        public decimal CombinationCost { get { return LotteryDraws.Bingo75Draw.MinPrice; } }

        /// <summary>Номер текущего тиража</summary>
        public long DrawNumber
        {
            get
            {
                ComboBoxItem cbi = (ComboBoxItem)DrawsCombo.Items[DrawsCombo.SelectedIndex];
                return (long)cbi.Tag;
            }
        }

        /// <summary>Множитель</summary>
        public int Multiplier { get { return 1; } }

        /// <summary>Кол-во тиражей</summary>
        public int DrawsCount { get { return 1; } }


        public event Action<NavigationBarButton> OnNavigationBarButtonClick;


        public event Action<ControlButton> OnControlButtonClick;


        public event Action<GUIElement> OnUIElementClick;


        /// <summary>
        /// Any change of draw by the user cancels an automatic bet.
        /// </summary>
        private void ComboBoxChanged(object sender, SelectionChangedEventArgs e)
        {
            LotteryCurrentGame.AutoBet = false;
        }


        /// <summary>
        /// Queues the redraw on the page's dispatcher, so the host can call this from any thread
        /// once ticket data is ready.
        /// </summary>
        public void StopWait()
        {
            Dispatcher.BeginInvoke((Action)delegate
            {
                RedrawTickets();
            });
        }


        /// <summary>
        /// Rebuilds the four ticket grids from the draw data, resets the selection and applies a
        /// restored or random choice; any failure shows a message instead.
        /// </summary>
        private void RedrawTickets()
        {
            try
            {
                // Exactly one data entry per ticket button is required; anything else jumps to the
                // catch block.
                if (LotteryDraws.Bingo75Draw.Tickets == null || LotteryDraws.Bingo75Draw.Tickets.Count != Tickets.Length)
                {
                    throw new Exception();
                }
                int ind = 0;
                foreach (var i in LotteryDraws.Bingo75Draw.Tickets)
                {
                    int row, col;
                    row = col = 0;
                    // Numbers may be separated by '*' or '#', e.g. "5*17#33" gives 5, 17, 33; a
                    // non-numeric or empty part makes int.Parse throw, which ends in the catch
                    // block.
                    int[] components = i.Value.Trim().Replace('*', '#').Split('#').Select(int.Parse).ToArray();
                    // The ticket key kept here becomes TicketNumber when the ticket is chosen.
                    Tickets[ind].Tag = i.Key;
                    TicketGrids[ind].Children.Clear();
                    foreach (int j in components)
                    {
                        // Numbers are padded to two digits, e.g. 5 shows as "05".
                        var lbl = new Label { Content = j.ToString().PadLeft(2, '0'), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, FontSize = 19, Margin = new Thickness(-5) };
                        TicketGrids[ind].Children.Add(lbl);
                        Grid.SetRow(lbl, row);
                        Grid.SetColumn(lbl, col);
                        // Cells fill five per row; after column 4 the next row starts at column 0.
                        if (col < 4) { col++; }
                        else { col = 0; row++; }
                        // The centre cell is skipped: the 12th number lands at (2,1), col becomes
                        // 2 on row 2, and it is bumped to 3, so the 13th lands at (2,3).
                        if (col == 2 && row == 2) { col++; }
                    }
                    ind++;
                }
                // Checking a throwaway button in group "Ticket" makes WPF uncheck the other
                // buttons of that group; it is then removed, leaving no ticket visibly selected.
                RadioButton rb = new RadioButton { GroupName = "Ticket" };
                LotteryGrd.Children.Add(rb);
                rb.IsChecked = true;
                LotteryGrd.Children.Remove(rb);
                rb = null;

                // Selection state is reset so Next stays dimmed until a ticket is chosen again.
                TicketNumber = string.Empty;
                SumPnl.Visibility = Visibility.Hidden;
                NextBtn.Opacity = 0.6;

                // A stored combination is re-selected only if it equals one ticket's key, but the
                // stored draw is restored whenever a combination exists.
                if (!string.IsNullOrEmpty(LotteryCurrentGame.Combination))
                {
                    if (LotteryCurrentGame.Combination == Ticket1.Tag.ToString())
                    {
                        TicketMouseDown(Ticket1, null);
                    }
                    else if (LotteryCurrentGame.Combination == Ticket2.Tag.ToString())
                    {
                        TicketMouseDown(Ticket2, null);
                    }
                    else if (LotteryCurrentGame.Combination == Ticket3.Tag.ToString())
                    {
                        TicketMouseDown(Ticket3, null);
                    }
                    else if (LotteryCurrentGame.Combination == Ticket4.Tag.ToString())
                    {
                        TicketMouseDown(Ticket4, null);
                    }
                    foreach (ComboBoxItem i in DrawsCombo.Items)
                    {
                        if (i.Tag.ToString() == LotteryCurrentGame.DrawNumber.ToString())
                        {
                            DrawsCombo.SelectedIndex = DrawsCombo.Items.IndexOf(i);
                            break;
                        }
                    }
                }
                // Runs after the restore step, so a random pick replaces any restored ticket;
                // Next(4) yields 0 to 3.
                if (Randomize)
                {
                    int index = new Random().Next(4);
                    switch (index)
                    {
                        case 0: TicketMouseDown(Ticket1, null); break;
                        case 1: TicketMouseDown(Ticket2, null); break;
                        case 2: TicketMouseDown(Ticket3, null); break;
                        default: TicketMouseDown(Ticket4, null); break;
                    }
                    // Set after TicketMouseDown, which clears AutoBet.
                    LotteryCurrentGame.AutoBet = true;
                    Randomize = false;
                }
                if (!CaptionWasPlayed)
                {
                    CaptionWasPlayed = true;
                    PlaySound(LotterySound.SelectTicket);
                }
                // These run only on success; Refresh_MouseDown acts only at this opacity, so a new
                // refresh needs a successful redraw first.
                RefreshBtn.Opacity = 1d;
                WaitPnl.Visibility = Visibility.Hidden;
            }
            catch
            {
                // Set before raising the event so the handler can read the text from Message.
                Message = "Не удалось получить билеты";
                ControlButtonClick(NormeVoControlButton.Message);
            }
        }


        /// <summary>Обработка нажатия на контрольные кнопки</summary>
        private void ControlButtonClick(NormeVoControlButton cb)
        {
            if (onControlButtonClick != null) { onControlButtonClick(cb); };
        }


        #region Реакция на нажатие на кнопки интерфейса

        /// <summary>Реакция на нажатие кнопки "Далее"</summary>
        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DrawsCount and Multiplier are fixed at 1 on this page, so in practice Next needs a
            // chosen ticket and a price above zero and within NormeVoLimit.MaxTicketSum.
            if (CombinationCost > 0 && CombinationCost <= NormeVoLimit.MaxTicketSum && !string.IsNullOrEmpty(Combination) && DrawsCount > 0 && Multiplier > 0)
            {
                ControlButtonClick(NormeVoControlButton.Next);
            }
        }


        /// <summary>Реакция на нажатие кнопки "Назад"</summary>
        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Back);
        }


        /// <summary>Реакция на нажатие кнопки "Обновление"</summary>
        private void Refresh_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Full opacity marks Refresh as available; dimming it below blocks repeat clicks until
            // RedrawTickets restores it.
            if (RefreshBtn.Opacity == 1d)
            {
                // Clearing the ticket empties Combination, so Next does nothing while new tickets
                // load.
                TicketNumber = string.Empty;
                NextBtn.Opacity = RefreshBtn.Opacity = 0.6;
                WaitPnl.Visibility = Visibility.Visible;
                ControlButtonClick(NormeVoControlButton.Refresh);
            }
        }


        /// <summary>Реакция на нажатие на билет</summary>
        private void TicketMouseDown(object sender, RoutedEventArgs e)
        {
            // Also called directly from RedrawTickets with a ticket button and null event args.
            RadioButton rb = (RadioButton)sender;
            rb.IsChecked = true;
            TicketNumber = rb.Tag.ToString();
            SumTxt.Text = string.Format("{0:N0} P", LotteryDraws.Bingo75Draw.MinPrice);
            TicketTxt.Text = string.Format("№{0}", rb.Tag.ToString());
            SumPnl.Visibility = Visibility.Visible;
            NextBtn.Opacity = 1d;
            // A manual choice cancels an automatic bet; the random path sets it again afterwards.
            LotteryCurrentGame.AutoBet = false;
        }

        #endregion

        #region Воспроизведение звука

        /// <summary>Воспроизведение звука</summary>
        private void PlaySound(LotterySound sound)
        {
            // Stored before raising PlaySound so the host can read which sound to play.
            Sound = sound;
            ControlButtonClick(NormeVoControlButton.PlaySound);
        }

        #endregion
    }
}
