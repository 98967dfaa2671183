/*
 * A WPF lottery page that lets the user pick one of four ready-made tickets for a chosen draw and
 * reports every action to its host through onControlButtonClick. The constructor reads the static
 * GoldenShoeDraw data to fill the draw list, the jackpot text and the images, but no ticket is
 * shown until StopWait queues RedrawTickets on the UI thread. RedrawTickets lays out each ticket's
 * numbers, restores an earlier choice or picks one at random, and hides the wait panel. Refresh
 * hides the tickets again and asks the host for new ones. Message and Sound are set before the
 * Message and PlaySound requests are raised, so the host can read them.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.advert.NormeVo
{
    public partial class GoldenShoe : ILotteryPage
    {
        /// <summary>
        /// Every request to the host goes through this event via ControlButtonClick: Next, Back,
        /// Refresh, Message and PlaySound.
        /// </summary>
        public event Action<BellaTro.Enums.NormeVoControlButton> onControlButtonClick;

        public string Message { get; private set; }
        public LotterySound Sound { get; private set; }
        /// <summary>
        /// Parallel to TicketGrids: the ticket at position i of the draw's ticket list fills
        /// Tickets[i] and TicketGrids[i].
        /// </summary>
        private RadioButton[] Tickets { get; set; }
        private string TicketNumber { get; set; }
        private Grid[] TicketGrids { get; set; }
        /// <summary>
        /// Set to true at construction when randomize is true, so a randomized page never plays the
        /// select-ticket prompt.
        /// </summary>
        private bool CaptionWasPlayed { get; set; }
        private bool Randomize { get; set; }

        public GoldenShoe(bool randomize = false)
        {
            InitializeComponent();
            Message = string.Empty;
            // Both flags take the same value, so a randomized page skips the prompt sound and
            // picks a ticket on its first redraw.
            CaptionWasPlayed = Randomize = randomize;
            // The sum panel stays hidden until TicketMouseDown shows it for a chosen ticket.
            SumPnl.Visibility = Visibility.Hidden;
            // Each item's Tag holds its draw number. DrawNumber casts it back to long, and
            // duplicate checks compare it as text.
            ComboBoxItem comboBoxItem = new ComboBoxItem {Tag = BellaTro.Static.LotteryDraws.GoldenShoeDraw.DrawNumber};
            StackPanel comboBoxItemContent = new StackPanel {Orientation = Orientation.Vertical};
            comboBoxItemContent.Children.Add(new TextBlock {Text = "Тираж №" + BellaTro.Static.LotteryDraws.GoldenShoeDraw.DrawNumber});
            comboBoxItemContent.Children.Add(new TextBlock {Text = BellaTro.Static.LotteryDraws.GoldenShoeDraw.DrawTime.ToShortDateString()});
            comboBoxItem.Content = comboBoxItemContent;
            DrawsCombo.Items.Add(comboBoxItem);
            DrawsCombo.SelectedIndex = 0;
            if ((BellaTro.Static.LotteryDraws.GoldenShoeDraw.OtherDraws != null) &&
                (BellaTro.Static.LotteryDraws.GoldenShoeDraw.OtherDraws.Count > 0))
            {
                foreach (var draw in BellaTro.Static.LotteryDraws.GoldenShoeDraw.OtherDraws)
                {
                    bool result = true;
                    // Skips any draw whose number is already listed, for example the current draw
                    // appearing again in OtherDraws.
                    foreach (ComboBoxItem drawList in DrawsCombo.Items)
                    {
                        if (drawList.Tag.ToString() == draw.Key.ToString())
                        {
                            result = false;
                            break;
                        }
                    }

                    if (result)
                    {
                        comboBoxItem = new ComboBoxItem {Tag = draw.Key};
                        comboBoxItemContent = new StackPanel {Orientation = Orientation.Vertical};
                        comboBoxItemContent.Children.Add(new TextBlock
                        {
                            Text = "Тираж №" + draw.Key,
                            FontWeight = FontWeights.Regular,
                            FontFamily = new System.Windows.Media.FontFamily("Roboto"),
                            FontSize = 19,
                            TextWrapping = TextWrapping.NoWrap
                        });
                        comboBoxItemContent.Children.Add(new TextBlock
                        {
                            Text = draw.Value.ToShortDateString(),
                            FontWeight = FontWeights.Regular,
                            FontFamily = new System.Windows.Media.FontFamily("Roboto"),
                            FontSize = 19,
                            TextWrapping = TextWrapping.NoWrap
                        });
                        comboBoxItem.Content = comboBoxItemContent;
                        DrawsCombo.Items.Add(comboBoxItem);
                    }
                }
            }

            // Attached after SelectedIndex is set to 0, so building the list does not clear
            // AutoBet. Later selection changes, including the draw restored in RedrawTickets, do
            // clear it.
            DrawsCombo.SelectionChanged += ComboBoxChanged;

            // The jackpot is shown only when there is exactly one value and it is positive. N0
            // formatting prints it without decimals and with group separators.
            if ((BellaTro.Static.LotteryDraws.GoldenShoeDraw.Jackpot.Length == 1) && (BellaTro.Static.LotteryDraws.GoldenShoeDraw.Jackpot[0] > 0))
            {
                JackpotTxt.Text = string.Format("Суперприз\n{0:N0} Р", BellaTro.Static.LotteryDraws.GoldenShoeDraw.Jackpot[0]);
            }
            else
            {
                JackpotTxt.Text = string.Empty;
            }

            LoteryImageLoader.SetImage(GameImg, @"logos//GoldenShoe.png", Visibility.Visible);
            LoteryImageLoader.SetImage(LogoImg, @"button//Logo.png", Visibility.Visible);
            LoteryImageLoader.SetImage(ExitImg, @"button//Back.png", Visibility.Visible);
            LoteryImageLoader.SetImage(RefreshImg, @"button//Refresh.png", Visibility.Visible);
            Tickets = new[] {Ticket1, Ticket2, Ticket3, Ticket4};
            TicketGrids = new[] {Ticket1Grid, Ticket2Grid, Ticket3Grid, Ticket4Grid};
        }

        /// <summary>
        /// Holds the chosen ticket's tag text. It is empty when no ticket is chosen, which blocks
        /// Next.
        /// </summary>
        public string Combination => TicketNumber;
        public decimal CombinationCost => BellaTro.Static.LotteryDraws.GoldenShoeDraw.MinPrice;

        public long DrawNumber
        {
            get
            {
                // Expects a selected item whose Tag is a boxed long. The constructor always
                // selects the first item.
                var item = (ComboBoxItem)DrawsCombo.Items[DrawsCombo.SelectedIndex];
                return (long)item.Tag;
            }
        }

        public int Multiplier => 1;
        public int DrawsCount => 1;

        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<ControlButton> OnControlButtonClick;
        public event Action<GUIModel.Model.GUIElement> OnUIElementClick;

        /// <summary>
        /// Changing the draw by hand cancels an automatic bet.
        /// </summary>
        private void ComboBoxChanged(object sender, SelectionChangedEventArgs e)
        {
            BellaTro.Static.LotteryCurrentGame.AutoBet = false;
        }

        public void StopWait()
        {
            // StopWait may be called from a worker thread. BeginInvoke queues the redraw on the
            // page's dispatcher and returns at once.
            Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                RedrawTickets();
            }));
        }

        private void RedrawTickets()
        {
            try
            {
                // The draw must supply exactly as many tickets as there are controls (four).
                // Otherwise, and on any parse error below, control jumps to the catch block, which
                // reports a failure message.
                if (BellaTro.Static.LotteryDraws.GoldenShoeDraw.Tickets == null || BellaTro.Static.LotteryDraws.GoldenShoeDraw.Tickets.Count != Tickets.Length) throw new Exception();
                int index = 0;
                foreach (var combination in BellaTro.Static.LotteryDraws.GoldenShoeDraw.Tickets)
                {
                    int row = 0;
                    int prevnumber = 0;
                    // '*' and '#' both act as separators, so "5*12#40#7" gives 5, 12, 40, 7.
                    int[] numbers = combination.Value.Trim().Replace('*', '#').Split('#').Select(int.Parse).ToArray();
                    Tickets[index].Tag = combination.Key;
                    TicketGrids[index].Children.Clear();
                    foreach (int number in numbers)
                    {
                        // A number smaller than the one before it starts a new row. Row 3 is
                        // skipped, so rows go 0, 1, 2, 4. In the example, 5, 12 and 40 sit in row
                        // 0 at columns 0, 1 and 4, since the column is number / 10. Then 7 drops
                        // to row 1, column 0.
                        if (number < prevnumber)
                        {
                            ++row;
                            if (row == 3)
                            {
                                ++row;
                            }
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
                        Grid.SetColumn(label, number / 10);
                        prevnumber = number;
                    }

                    ++index;
                }

                // Checking a temporary radio button in the same "Ticket" group unchecks all four
                // tickets. Removing it then leaves no ticket selected.
                var dummy = new RadioButton { GroupName = "Ticket" };
                LotteryGrd.Children.Add(dummy);
                dummy.IsChecked = true;
                LotteryGrd.Children.Remove(dummy);
                dummy = null;
                TicketNumber = string.Empty;
                SumPnl.Visibility = Visibility.Hidden;
                NextBtn.Opacity = 0.6;
                // Restores the choice saved in LotteryCurrentGame. The ticket with a matching tag
                // is reselected, and the saved draw is reselected even if no ticket matches.
                if (!string.IsNullOrEmpty(BellaTro.Static.LotteryCurrentGame.Combination))
                {
                    if (BellaTro.Static.LotteryCurrentGame.Combination == Ticket1.Tag.ToString()) TicketMouseDown(Ticket1, null);
                    else if (BellaTro.Static.LotteryCurrentGame.Combination == Ticket2.Tag.ToString()) TicketMouseDown(Ticket2, null);
                    else if (BellaTro.Static.LotteryCurrentGame.Combination == Ticket3.Tag.ToString()) TicketMouseDown(Ticket3, null);
                    else if (BellaTro.Static.LotteryCurrentGame.Combination == Ticket4.Tag.ToString()) TicketMouseDown(Ticket4, null);

                    foreach (ComboBoxItem item in DrawsCombo.Items)
                    {
                        if (item.Tag.ToString() == BellaTro.Static.LotteryCurrentGame.DrawNumber.ToString())
                        {
                            DrawsCombo.SelectedIndex = DrawsCombo.Items.IndexOf(item);
                            break;
                        }
                    }
                }

                // Picks one of the four tickets with equal chance. Randomize is then cleared, so
                // later refreshes do not pick again.
                if (Randomize)
                {
                    var rnd = new Random().Next(4);
                    switch (rnd)
                    {
                        case 0: TicketMouseDown(Ticket1, null); break;
                        case 1: TicketMouseDown(Ticket2, null); break;
                        case 2: TicketMouseDown(Ticket3, null); break;
                        default: TicketMouseDown(Ticket4, null); break;
                    }

                    // This must come after TicketMouseDown, which clears AutoBet, and after the
                    // draw restore, whose selection change also clears it.
                    BellaTro.Static.LotteryCurrentGame.AutoBet = true;
                    Randomize = false;
                }

                if (!CaptionWasPlayed)
                {
                    CaptionWasPlayed = true;
                    PlaySound(LotterySound.SelectTicket);
                }

                // An opacity of 1 also serves as the enabled flag that Refresh_MouseDown checks.
                RefreshBtn.Opacity = 1;
                WaitPnl.Visibility = Visibility.Hidden;
            }
            catch
            {
                // Any failure in the redraw, including a bad ticket count or an unparsable number,
                // ends here. The wait panel stays visible.
                Message = "Не удалось получить билеты";
                ControlButtonClick(BellaTro.Enums.NormeVoControlButton.Message);
            }
        }

        private void ControlButtonClick(BellaTro.Enums.NormeVoControlButton cb)
        {
            onControlButtonClick?.Invoke(cb);
        }

        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Next is raised only when the price is positive and no higher than MaxTicketSum, and
            // a ticket has been chosen.
            if ((CombinationCost > 0) &&
                (CombinationCost <= BellaTro.Static.NormeVoLimit.MaxTicketSum) &&
                !string.IsNullOrEmpty(Combination) &&
                (DrawsCount > 0) &&
                (Multiplier > 0))
            {
                ControlButtonClick(BellaTro.Enums.NormeVoControlButton.Next);
            }
        }

        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(BellaTro.Enums.NormeVoControlButton.Back);
        }

        private void Refresh_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A refresh is ignored while an earlier one is still waiting, since opacity stays at
            // 0.6 until RedrawTickets finishes.
            if (RefreshBtn.Opacity == 1)
            {
                TicketNumber = string.Empty;
                RefreshBtn.Opacity = NextBtn.Opacity = 0.6;
                WaitPnl.Visibility = Visibility.Visible;
                ControlButtonClick(BellaTro.Enums.NormeVoControlButton.Refresh);
            }
        }

        /// <summary>
        /// Also called directly with a null e. The argument is never read, only sender, which must
        /// be one of the ticket radio buttons.
        /// </summary>
        private void TicketMouseDown(object sender, RoutedEventArgs e)
        {
            var ticket = (RadioButton)sender;
            ticket.IsChecked = true;
            TicketNumber = ticket.Tag.ToString();
            // Shows MinPrice, the same value CombinationCost returns.
            SumTxt.Text = string.Format("{0:N0} P", BellaTro.Static.LotteryDraws.GoldenShoeDraw.MinPrice);
            TicketTxt.Text = string.Format("№{0}", ticket.Tag.ToString());
            SumPnl.Visibility = Visibility.Visible;
            NextBtn.Opacity = 1;
            // Choosing a ticket, by hand or in code, cancels an automatic bet. The randomize path
            // sets it back afterwards.
            BellaTro.Static.LotteryCurrentGame.AutoBet = false;
        }

        private void PlaySound(LotterySound sound)
        {
            // Stored first so the host can read Sound when it handles the PlaySound request.
            Sound = sound;
            ControlButtonClick(BellaTro.Enums.NormeVoControlButton.PlaySound);
        }
    }
}
