/*
 * Shows a lottery page that offers a choice of draw and four pre-generated tickets, and reports
 * the user's actions through a single control-button event. The constructor fills the draw list
 * and static images from LotteryDraws.RusLotoDraw. When the host calls StopWait, RedrawTickets
 * runs on the UI thread: it lays each ticket's numbers onto a grid, clears any selection, then
 * restores the previous choice from LotteryCurrentGame or picks a random ticket. TicketMouseDown
 * stores the chosen ticket in TicketNumber, which Combination exposes and Next_MouseDown checks
 * before raising Next. Message and Sound are set just before the matching event is raised, so
 * handlers read them during the callback.
 */
using GUIModel.Model;
using BellaTro.Enums;
using BellaTro.Static;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.advert.NormeVo
{
    /// <summary>
    /// Логика взаимодействия для RusLoto.xaml
    /// </summary>
    public partial class RusLoto : Page, ILotteryPage
    {
        /// <summary>
        /// The one event this page raises, through ControlButtonClick; the host tells Next, Back,
        /// Refresh, Message and PlaySound apart by the enum value.
        /// </summary>
        public event Action<NormeVoControlButton> onControlButtonClick;
        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<ControlButton> OnControlButtonClick;
        public event Action<GUIElement> OnUIElementClick;
        /// <summary>
        /// Text for the host to show; it is set just before NormeVoControlButton.Message is raised.
        /// </summary>
        public string Message { get; private set; }
        /// <summary>
        /// Sound for the host to play; it is set just before NormeVoControlButton.PlaySound is
        /// raised.
        /// </summary>
        public LotterySound Sound { get; private set; }
        /// <summary>
        /// The four ticket radio buttons, index-aligned with TicketGrids; each one's Tag holds the
        /// ticket key once RedrawTickets has run.
        /// </summary>
        private RadioButton[] Tickets { get; set; }
        /// <summary>
        /// Key of the selected ticket, or empty when none is chosen; Combination returns it.
        /// </summary>
        private string TicketNumber { get; set; }
        private Grid[] TicketGrids { get; set; }
        /// <summary>
        /// Set to true once the SelectTicket sound has played, so later redraws stay silent.
        /// </summary>
        private bool CaptionWasPlayed { get; set; }
        /// <summary>
        /// One-shot flag: the next successful redraw picks a random ticket and then clears it.
        /// </summary>
        private bool Randomize { get; set; }

        public RusLoto(bool randomize = false)
        {
            InitializeComponent();
            Message = string.Empty;
            // Both flags take the same value, so a randomized page starts with the caption already
            // marked as played and never plays it.
            CaptionWasPlayed = Randomize = randomize;
            SumPnl.Visibility = System.Windows.Visibility.Hidden;
            // The current draw is always the first item, and its Tag is the draw number that
            // DrawNumber later unboxes as Int64.
            var Item = new ComboBoxItem { Tag = BellaTro.Static.LotteryDraws.RusLotoDraw.DrawNumber };
            var Panel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Vertical };
            Panel.Children.Add(new System.Windows.Controls.TextBlock { Text = "Тираж №" + BellaTro.Static.LotteryDraws.RusLotoDraw.DrawNumber });
            Panel.Children.Add(new System.Windows.Controls.TextBlock { Text = BellaTro.Static.LotteryDraws.RusLotoDraw.DrawTime.ToShortDateString() });
            Item.Content = Panel;
            DrawsCombo.Items.Add(Item);
            DrawsCombo.SelectedIndex = 0;
            if (LotteryDraws.RusLotoDraw.OtherDraws != null && LotteryDraws.RusLotoDraw.OtherDraws.Count > 0)
            {
                // Extra draws are added unless a combo item already has the same number when
                // compared as text, so the current draw cannot appear twice.
                foreach (KeyValuePair<Int64, DateTime> OtherDraw in LotteryDraws.RusLotoDraw.OtherDraws)
                {
                    var NewItem = true;
                    foreach (var ComboItem in DrawsCombo.Items)
                    {
                        if (((ComboBoxItem)ComboItem).Tag.ToString() == OtherDraw.Key.ToString())
                        {
                            NewItem = false;
                            break;
                        }
                    }
                    if (NewItem)
                    {
                        Item = new ComboBoxItem { Tag = OtherDraw.Key };
                        Panel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Vertical };
                        Panel.Children.Add(new System.Windows.Controls.TextBlock { Text = "Тираж №" + OtherDraw.Key, FontWeight = System.Windows.FontWeights.Regular, FontFamily = new System.Windows.Media.FontFamily("Roboto"), FontSize = 19, TextWrapping = System.Windows.TextWrapping.NoWrap });
                        Panel.Children.Add(new System.Windows.Controls.TextBlock { Text = OtherDraw.Value.ToShortDateString(), FontWeight = System.Windows.FontWeights.Regular, FontFamily = new System.Windows.Media.FontFamily("Roboto"), FontSize = 19, TextWrapping = System.Windows.TextWrapping.NoWrap });
                        Item.Content = Panel;
                        DrawsCombo.Items.Add(Item);
                    }
                }
            }
            // The handler is attached only after SelectedIndex = 0 above, so building the list
            // does not clear AutoBet.
            DrawsCombo.SelectionChanged += ComboBoxChanged;
            // The jackpot is shown only when there is exactly one positive value; otherwise the
            // text is blanked, e.g. Jackpot = {5000000} shows "Суперприз" and 5,000,000 grouped by
            // the current culture.
            if (LotteryDraws.RusLotoDraw.Jackpot.Length == 1 && LotteryDraws.RusLotoDraw.Jackpot[0] > 0)
            {
                JackpotTxt.Text = string.Format("Суперприз\n{0:N0} Р", LotteryDraws.RusLotoDraw.Jackpot[0]);
            }
            else
            {
                JackpotTxt.Text = string.Empty;
            }
            LoteryImageLoader.SetImage(GameImg, @"logos//RusLoto.png", System.Windows.Visibility.Visible, false);
            LoteryImageLoader.SetImage(LogoImg, @"button//Logo.png", System.Windows.Visibility.Visible, false);
            LoteryImageLoader.SetImage(ExitImg, @"button//Back.png", System.Windows.Visibility.Visible, false);
            LoteryImageLoader.SetImage(RefreshImg, @"button//Refresh.png", System.Windows.Visibility.Visible, false);
            Tickets = new RadioButton[] { Ticket1, Ticket2, Ticket3, Ticket4 };
            TicketGrids = new Grid[] { Ticket1Grid, Ticket2Grid, Ticket3Grid, Ticket4Grid };
        }

        /// <summary>
        /// Key of the selected ticket, or empty or null before one is chosen.
        /// </summary>
        public string Combination
        {
            get
            {
                return TicketNumber;
            }
        }

        /// <summary>
        /// Every ticket costs the draw's MinPrice; the count is fixed, so no multiplication is
        /// done.
        /// </summary>
        public decimal CombinationCost
        {
            get
            {
                return LotteryDraws.RusLotoDraw.MinPrice;
            }
        }

        /// <summary>
        /// Reads the Tag of the selected combo item; this needs a selection and a boxed Int64 tag.
        /// </summary>
        public Int64 DrawNumber
        {
            get
            {
                var SelectedItem = ((ComboBoxItem)DrawsCombo.Items[DrawsCombo.SelectedIndex]);
                return (Int64)SelectedItem.Tag;
            }
        }

        public int Multiplier
        {
            get
            {
                return 1;
            }
        }


        public int DrawsCount
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Any manual change of draw turns automatic betting off.
        /// </summary>
        private void ComboBoxChanged(Object sender, EventArgs e)
        {
            LotteryCurrentGame.AutoBet = false;
        }


        /// <summary>
        /// Queues RedrawTickets on the page's dispatcher, so it may be called from a non-UI thread;
        /// the call returns before the redraw runs.
        /// </summary>
        public void StopWait()
        {
            Dispatcher.BeginInvoke(new ThreadStart(delegate
            {
                RedrawTickets();
            }));
        }

        /// <summary>
        /// Lays each ticket's numbers onto its grid, resets the selection and controls, and then
        /// restores or randomizes the choice; any failure, including a parse error, ends in the
        /// catch, which reports a message instead of throwing.
        /// </summary>
        private void RedrawTickets()
        {
            try
            {
                // Exactly one ticket per radio button is required; otherwise the method jumps to
                // the catch.
                if ((LotteryDraws.RusLotoDraw.Tickets == null) || (LotteryDraws.RusLotoDraw.Tickets.Count != Tickets.Length))
                {
                    throw new Exception();
                }
                var TicketNumber = 0;
                foreach (var Ticket in LotteryDraws.RusLotoDraw.Tickets)
                {
                    var Index = 0;
                    var PrevElement = 0;
                    // '*' and '#' both act as separators, e.g. "5#12*33" gives 5, 12, 33; any
                    // empty or non-numeric piece makes int.Parse throw.
                    var Ticket27 = Ticket.Value.Trim().Replace('*', '#');
                    var Numbers = Ticket27.Split('#').Select(int.Parse).ToArray();

                    Tickets[TicketNumber].Tag = Ticket.Key;
                    TicketGrids[TicketNumber].Children.Clear();
                    foreach (var Element in Numbers)
                    {
                        // A number smaller than the one before it starts a new row; within a row
                        // the numbers rise. E.g. 5, 12, 33, 2 puts 2 on row 1.
                        if (Element < PrevElement)
                        {
                            Index++;
                            // Row 3 is skipped, so the six rows go to grid rows 0–2 and 4–6.
                            if (Index == 3)
                            {
                                Index++;
                            }
                        }
                        var Lbl = new Label { Content = Element.ToString().PadLeft(2, '0'), Margin = new System.Windows.Thickness(-5), HorizontalAlignment = System.Windows.HorizontalAlignment.Center, VerticalAlignment = System.Windows.VerticalAlignment.Center, FontWeight = System.Windows.FontWeights.Normal, FontSize = 14 };
                        TicketGrids[TicketNumber].Children.Add(Lbl);
                        Grid.SetRow(Lbl, Index);
                        // The column is the tens digit: 5 goes in column 0, 33 in column 3, 90 in
                        // column 9; PadLeft above shows 5 as "05".
                        Grid.SetColumn(Lbl, Element / 10);
                        PrevElement = Element;
                    }
                    TicketNumber++;
                }
                {
                    //эта фигня нужно для отпускания checked у Ticket1
                    var wtf = new RadioButton { GroupName = "Ticket" };
                    // Checking a temporary button in the same "Ticket" group unchecks every
                    // ticket; it is removed at once so it is never seen.
                    LotteryGrd.Children.Add(wtf);
                    wtf.IsChecked = true;
                    LotteryGrd.Children.Remove(wtf);
                    wtf = null;
                    // Uses this. because a local int called TicketNumber hides the property in
                    // this method.
                    this.TicketNumber = string.Empty;
                    SumPnl.Visibility = System.Windows.Visibility.Hidden;
                    NextBtn.Opacity = 0.6;
                    // Reselects the previously chosen ticket if its key is still among the new
                    // tickets, and the previous draw; changing SelectedIndex here fires
                    // ComboBoxChanged, and TicketMouseDown also clears AutoBet.
                    if (!string.IsNullOrEmpty(LotteryCurrentGame.Combination))
                    {
                        if (LotteryCurrentGame.Combination == ((string)Ticket1.Tag))
                        {
                            TicketMouseDown(Ticket1, null);
                        }
                        else if (LotteryCurrentGame.Combination == ((string)Ticket2.Tag))
                        {
                            TicketMouseDown(Ticket2, null);
                        }
                        else if (LotteryCurrentGame.Combination == ((string)Ticket3.Tag))
                        {
                            TicketMouseDown(Ticket3, null);
                        }
                        else if (LotteryCurrentGame.Combination == ((string)Ticket4.Tag))
                        {
                            TicketMouseDown(Ticket4, null);
                        }
                        // Draw numbers are compared as text, since the Tag and the stored draw may
                        // be boxed as different types.
                        foreach (ComboBoxItem Item in DrawsCombo.Items)
                        {
                            if (Item.Tag.ToString() == LotteryCurrentGame.DrawNumber.ToString())
                            {
                                DrawsCombo.SelectedIndex = DrawsCombo.Items.IndexOf(Item);
                                break;
                            }
                        }
                    }
                    {
                        // Runs after any restore above, so a random choice overrides it.
                        if (Randomize)
                        {
                            // Next(4) returns 0–3, one value per ticket.
                            var Rnd = new Random().Next(4);
                            switch (Rnd)
                            {
                                case 0:
                                    TicketMouseDown(Ticket1, null);
                                    break;
                                case 1:
                                    TicketMouseDown(Ticket2, null);
                                    break;
                                case 2:
                                    TicketMouseDown(Ticket3, null);
                                    break;
                                default:
                                    TicketMouseDown(Ticket4, null);
                                    break;
                            }
                            // Set after TicketMouseDown, which clears AutoBet, so the random pick
                            // stays marked as automatic.
                            LotteryCurrentGame.AutoBet = true;
                            Randomize = false;
                        }
                        if (!CaptionWasPlayed)
                        {
                            CaptionWasPlayed = true;
                            PlaySound(LotterySound.SelectTicket);
                        }
                        // An opacity of 1 is the flag Refresh_MouseDown checks; together with
                        // hiding the wait panel, this ends the waiting state that Refresh started.
                        RefreshBtn.Opacity = 1;
                        WaitPnl.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            catch
            {
                // The tickets may already be half drawn at this point, and the wait panel and the
                // dimmed Refresh button are left as they are.
                Message = "Не удалось получить билеты";
                ControlButtonClick(NormeVoControlButton.Message);
            }
        }

        /// <summary>
        /// Raises the page's single event if anyone has subscribed; with no subscriber the action
        /// is silently dropped.
        /// </summary>
        private void ControlButtonClick(NormeVoControlButton cb)
        {
            if (onControlButtonClick != null)
            {
                onControlButtonClick(cb);
            }
        }

        private void Next_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Next is raised only for a chosen ticket whose price is positive and within
            // NormeVoLimit.MaxTicketSum; otherwise the click does nothing.
            if ((CombinationCost > 0)
                && (CombinationCost <= NormeVoLimit.MaxTicketSum)
                && (!string.IsNullOrEmpty(this.Combination))
                && (DrawsCount > 0)
                && (Multiplier > 0))
            {
                ControlButtonClick(NormeVoControlButton.Next);
            }
        }

        private void Back_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Back);
        }

        private void Refresh_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Opacity stands in for an enabled flag: 1 allows a refresh, and 0.6 blocks repeat
            // clicks until RedrawTickets runs again.
            if (RefreshBtn.Opacity == 1)
            {
                TicketNumber = string.Empty;
                NextBtn.Opacity = RefreshBtn.Opacity = 0.6;
                WaitPnl.Visibility = System.Windows.Visibility.Visible;
                ControlButtonClick(NormeVoControlButton.Refresh);
            }
        }

        /// <summary>
        /// Called for a user click and, with null args, from RedrawTickets; the sender must be a
        /// RadioButton whose Tag is already set, or Tag.ToString() throws.
        /// </summary>
        private void TicketMouseDown(object sender, System.Windows.RoutedEventArgs e)
        {
            var Tckt = (RadioButton)sender;
            Tckt.IsChecked = true;
            TicketNumber = Tckt.Tag.ToString();
            SumTxt.Text = string.Format("{0:N0} P", BellaTro.Static.LotteryDraws.RusLotoDraw.MinPrice);
            TicketTxt.Text = string.Format("№{0}", Tckt.Tag);
            SumPnl.Visibility = System.Windows.Visibility.Visible;
            NextBtn.Opacity = 1;
            LotteryCurrentGame.AutoBet = false;
        }

        /// <summary>
        /// Stores the sound first so that the PlaySound handler can read it.
        /// </summary>
        private void PlaySound(LotterySound sound)
        {
            Sound = sound;
            ControlButtonClick(NormeVoControlButton.PlaySound);
        }
    }
}
