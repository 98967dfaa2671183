/*
 * Shows the ticket-choice page for the house draw. The constructor fills the draw combo and the
 * jackpot. StopWait queues RedrawTickets, which lays out four tickets from
 * LotteryDraws.HouseDraw.Tickets, restores or randomly picks a selection, and plays the selection
 * caption once. The page reports to its host only through onControlButtonClick, with Message or
 * Sound set just before raising it. The current choice is kept in TicketNumber and
 * LotteryCurrentGame.AutoBet.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GUIModel.Model;
using BellaTro.Draws;
using BellaTro.Enums;
using BellaTro.Static;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.advert.NormeVo
{
	/// <summary>
	/// Логика взаимодействия для House.xaml
	/// </summary>
	public partial class House : ILotteryPage
	{
		public event Action<NormeVoControlButton> onControlButtonClick;

		public String Message { get; private set; }
		public LotterySound          Sound { get; private set; }

		/// <summary>
		/// Index-aligned with TicketGrids: entry i is ticket i's radio button, and TicketGrids[i]
		/// holds its numbers.
		/// </summary>
		private RadioButton[] Tickets { get; set; }
        /// <summary>
        /// An empty value means no ticket is chosen, and Next then refuses to proceed.
        /// </summary>
        private String       TicketNumber { get; set; }
		private Grid[] TicketGrids { get; set; }

        private Boolean CaptionWasPlayed { get; set; }
        private Boolean Randomize { get; set; }

		public House(bool randomize = false)
		{
			InitializeComponent();
			Message = String.Empty;
			// Both flags come from the same argument, so a randomized page never plays the
			// SelectTicket caption.
			CaptionWasPlayed = Randomize = randomize;
		    SumPnl.Visibility = Visibility.Hidden;
			// устанавливаем тиражи
			var comboItem = new ComboBoxItem();
			comboItem.Tag = LotteryDraws.HouseDraw.DrawNumber;

			var panel = new StackPanel();
			panel.Orientation = Orientation.Vertical;
			panel.Children.Add(new TextBlock { Text = "Тираж №" + LotteryDraws.HouseDraw.DrawNumber });
			panel.Children.Add(new TextBlock { Text = LotteryDraws.HouseDraw.DrawTime.ToShortDateString() });
			comboItem.Content = panel;
			DrawsCombo.Items.Add(comboItem);
			DrawsCombo.SelectedIndex = 0;
		    // A further draw is added only if no existing item's Tag matches its key as text. If
		    // the main draw number also appears in OtherDraws, it is listed once.
		    if (LotteryDraws.HouseDraw.OtherDraws != null && LotteryDraws.HouseDraw.OtherDraws.Count > 0)
                foreach (var oDraw in LotteryDraws.HouseDraw.OtherDraws)
                {
                    var isNew = true;
                    foreach (ComboBoxItem item in DrawsCombo.Items)
                        if (item.Tag.ToString() == oDraw.Key.ToString())
                        {
                            isNew = false;
                            break;
                        }
                    if (isNew)
                    {
                        comboItem = new ComboBoxItem();
                        comboItem.Tag = oDraw.Key;

                        panel = new StackPanel();
                        panel.Orientation = Orientation.Vertical;
                        panel.Children.Add(new TextBlock { Text = "Тираж №" + oDraw.Key, FontWeight = FontWeights.Regular, FontFamily = new System.Windows.Media.FontFamily("Roboto"), FontSize = 19, TextWrapping = TextWrapping.NoWrap });
                        panel.Children.Add(new TextBlock { Text = oDraw.Value.ToShortDateString(), FontWeight = FontWeights.Regular, FontFamily = new System.Windows.Media.FontFamily("Roboto"), FontSize = 19, TextWrapping = TextWrapping.NoWrap });
                        comboItem.Content = panel;
                        DrawsCombo.Items.Add(comboItem);
                    }
                }
            // The handler is attached after the first item is selected, so building the list does
            // not clear AutoBet.
            DrawsCombo.SelectionChanged += ComboBoxChanged;

		    // The jackpot is shown only when there is exactly one amount and it is positive;
		    // otherwise the text is blanked.
		    if (LotteryDraws.HouseDraw.Jackpot.Length == 1 && LotteryDraws.HouseDraw.Jackpot[0] > 0)
                JackpotTxt.Text = String.Format("Суперприз\n{0:N0} Р", LotteryDraws.HouseDraw.Jackpot[0]);
            else
                JackpotTxt.Text = String.Empty;

			// компонуем билеты
            LoteryImageLoader.SetImage(GameImg, "Logos//House.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(LogoImg, "button//Logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(ExitImg, "button//Back.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(RefreshImg, "button//Refresh.png", Visibility.Visible, false);

            Tickets = new RadioButton[] { Ticket1, Ticket2, Ticket3, Ticket4 };
			TicketGrids = new Grid[] { Ticket1Grid, Ticket2Grid, Ticket3Grid, Ticket4Grid };
		}

	    #region ILotteryPage

        public String Combination { get { return TicketNumber; } }
        public Decimal CombinationCost { get { return LotteryDraws.HouseDraw.MinPrice; } }
        public long DrawNumber
        {
            get
            {
                // Reads the draw number back from the Tag of the selected item.
                var draw = (ComboBoxItem)DrawsCombo.Items[DrawsCombo.SelectedIndex];
                return (long)draw.Tag;
            }
		}
		/// <summary>
		/// Multiplier and DrawsCount are fixed at 1, so those checks in Next_MouseDown always pass.
		/// </summary>
		public Int32 Multiplier { get { return 1; } }
		public int DrawsCount { get { return 1; } }
        #endregion

        #region IPage

        public event Action<NavigationBarButton> OnNavigationBarButtonClick;

        public event Action<ControlButton> OnControlButtonClick;

        public event Action<GUIElement> OnUIElementClick;

        #endregion

        /// <summary>
        /// Choosing another draw turns off the automatic bet.
        /// </summary>
        void ComboBoxChanged(object sender, SelectionChangedEventArgs e)
        {
            LotteryCurrentGame.AutoBet = false;
        }

		public void StopWait()
		{
		    // BeginInvoke queues the redraw on the UI dispatcher and returns at once, so this can
		    // be called off the UI thread.
		    Dispatcher.BeginInvoke((ThreadStart)(() => RedrawTickets()));
		}

		void RedrawTickets()
		{
			try
			{
				// Exactly four tickets are required, one per radio button; anything else goes to
				// the catch below. Parse errors land there too.
				if (LotteryDraws.HouseDraw.Tickets == null || LotteryDraws.HouseDraw.Tickets.Count != Tickets.Length)
					throw new Exception();
				int i = 0;
				foreach (var ticket in LotteryDraws.HouseDraw.Tickets)
				{
					int row = 0; int prev = 0;
					// '*' and '#' both act as separators, so "5#12*31" becomes 5, 12, 31. An empty
					// piece fails int.Parse and ends in the catch.
					int[] numbers = ticket.Value.Trim().Replace('*', '#').Split('#').Select(n => int.Parse(n)).ToArray();
					Tickets[i].Tag = ticket.Key;
					TicketGrids[i].Children.Clear();

					foreach (int number in numbers)
					{
						// Each row is ascending, so a drop starts a new row; row 3 is skipped. For
						// 7, 15, 3, numbers 7 and 15 go in row 0 and 3 in row 1.
						if (number < prev)
						{
							row++;
							if (row == 3) row++;
						}
						var l = new Label();
						l.Content = number.ToString().PadLeft(2, '0');
						l.Margin = new Thickness(-5);
						l.HorizontalAlignment = HorizontalAlignment.Center;
						l.VerticalAlignment = VerticalAlignment.Center;
						l.FontWeight = FontWeights.Normal;
						l.FontSize = 14;
						TicketGrids[i].Children.Add(l);
						Grid.SetRow(l, row);
						// The column is the tens digit: 7 goes to column 0 and 89 to column 8.
						Grid.SetColumn(l, number / 10);
						prev = number;
					}
					i++;
				}
				// Checking a throwaway button in the "Ticket" group unchecks any ticket checked in
				// that group. It is removed at once, so it never shows.
				var dummy = new RadioButton { GroupName = "Ticket" };
				LotteryGrd.Children.Add(dummy);
				dummy.IsChecked = true;
				LotteryGrd.Children.Remove(dummy);
				dummy = null;
			    TicketNumber = String.Empty;
                SumPnl.Visibility = Visibility.Hidden;
                // Next stays dimmed until a ticket is picked.
                NextBtn.Opacity = 0.6;
                // A previous choice is restored only if it matches a ticket's Tag. The draw is
                // then reselected by comparing text, which may raise ComboBoxChanged and clear
                // AutoBet.
                if (!String.IsNullOrEmpty(LotteryCurrentGame.Combination))
                {
                    if (LotteryCurrentGame.Combination == Ticket1.Tag.ToString()) TicketMouseDown(Ticket1, null);
                    else if (LotteryCurrentGame.Combination == Ticket2.Tag.ToString()) TicketMouseDown(Ticket2, null);
                    else if (LotteryCurrentGame.Combination == Ticket3.Tag.ToString()) TicketMouseDown(Ticket3, null);
                    else if (LotteryCurrentGame.Combination == Ticket4.Tag.ToString()) TicketMouseDown(Ticket4, null);

                    foreach (ComboBoxItem item in DrawsCombo.Items)
                        if (item.Tag.ToString() == LotteryCurrentGame.DrawNumber.ToString())
                        {
                            DrawsCombo.SelectedIndex = DrawsCombo.Items.IndexOf(item);
                            break;
                        }
                }
			    // Next(4) yields 0 to 3, and default covers 3. AutoBet is set true after
			    // TicketMouseDown, which clears it, so the order matters. Clearing Randomize stops
			    // later redraws from picking again.
			    if (Randomize)
			    {
			        var number = new Random().Next(4);
			        switch (number)
			        {
			            case 0: TicketMouseDown(Ticket1, null);
                            break;
                        case 1: TicketMouseDown(Ticket2, null);
                            break;
                        case 2: TicketMouseDown(Ticket3, null);
                            break;
			            default: TicketMouseDown(Ticket4, null);
                            break;
			        }
			        LotteryCurrentGame.AutoBet = true;
			        Randomize = false;

			    }
			    if (!CaptionWasPlayed)
			    {
			        CaptionWasPlayed = true;
			        PlaySound(LotterySound.SelectTicket);
			    }
				// Refresh_MouseDown accepts clicks only while Opacity is exactly 1, so this line
				// re-arms it. The catch path leaves it unchanged.
				RefreshBtn.Opacity = 1;
			    WaitPnl.Visibility = Visibility.Hidden;
			}
			catch
			{
				// Message is set before raising Message so the host can read it.
				Message = "Не удалось получить билеты";
				ControlButtonClick(NormeVoControlButton.Message);
			}
		}

        void ControlButtonClick(NormeVoControlButton cb)
        {
            if (onControlButtonClick != null) onControlButtonClick(cb);
        }

	    private void Next_MouseDown(object sender, MouseButtonEventArgs e)
	    {
            // Next is raised only for a chosen ticket whose cost is positive and within
            // NormeVoLimit.MaxTicketSum; NextBtn's opacity alone does not gate it.
            if (CombinationCost > 0 && CombinationCost <= NormeVoLimit.MaxTicketSum && !String.IsNullOrEmpty(Combination) && DrawsCount > 0 && Multiplier > 0)
                ControlButtonClick(NormeVoControlButton.Next);
	    }

		private void Back_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ControlButtonClick(NormeVoControlButton.Back);
		}

		private void Refresh_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Opacity doubles as the enabled flag; this click dims Refresh, blocking repeat clicks
			// until a successful redraw.
			if (RefreshBtn.Opacity == 1)
			{
				TicketNumber = String.Empty;
                NextBtn.Opacity = RefreshBtn.Opacity = 0.6;
			    WaitPnl.Visibility = Visibility.Visible;
                ControlButtonClick(NormeVoControlButton.Refresh);
			}
		}

		private void TicketMouseDown(object sender, RoutedEventArgs e)
		{
			// Also called from code with a null event argument, which is never read.
			var rButton = (RadioButton)sender;
			rButton.IsChecked = true;
		    TicketNumber = rButton.Tag.ToString();
			SumTxt.Text = String.Format("{0:N0} P", LotteryDraws.HouseDraw.MinPrice);
	        TicketTxt.Text = String.Format("№{0}", rButton.Tag);
			SumPnl.Visibility = Visibility.Visible;
			NextBtn.Opacity = 1;
			// A manual pick cancels the automatic bet.
			LotteryCurrentGame.AutoBet = false;
		}

        private void PlaySound(LotterySound sound)
        {
            // Sound is stored first because the PlaySound handler reads it.
            Sound = sound;
            ControlButtonClick(NormeVoControlButton.PlaySound);
        }
	}
}
