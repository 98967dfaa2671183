/*
 * Code-behind for a WPF page for the 6x36 lottery, which shows four offered tickets and lets the
 * user pick one for a chosen draw. The constructor fills the draw combo box from the shared draw
 * object and sets up images and the parallel ticket arrays. StopWait later marshals RedrawTickets
 * onto the UI thread, and RedrawTickets rebuilds each ticket's number grid from the draw's ticket
 * strings and restores any earlier choice or picks one at random. TicketMouseDown records the
 * selection and highlights its numbers. Every outward action goes through a single
 * onControlButtonClick event; the host reads Combination, DrawNumber, Message or Sound after it
 * fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using BellaTro.Static;
using BellaTro.Enums;
using GUIModel.Model;

namespace ui.advert.NormeVo
{
    /// <summary>
    /// Логика взаимодействия для Loto6x36.xaml
    /// </summary>
    public partial class Loto6x36 : Page, ILotteryPage, IPage
    {
        #region Конструктор

        public Loto6x36(bool randomize = false)
        {
            this.InitializeComponent();
            this.Message = string.Empty;

            // When the page starts in random mode the caption sound is marked as already played,
            // so RedrawTickets never plays it for an automatic pick.
            this.CaptionWasPlayed = this.Randomize = randomize;

            SumPnl.Visibility = System.Windows.Visibility.Hidden;

            // The current draw becomes item 0 of the combo box, and its Tag holds the draw number
            // that the DrawNumber property reads back.
            var index = new ComboBoxItem { Tag = ((BellaTro.Draws.NormeVoBaseDraw)LotteryDraws.Loto6x36Draw).DrawNumber };
            var panel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Vertical };
            panel.Children.Add(new TextBlock { Text = "Тираж №" + ((BellaTro.Draws.NormeVoBaseDraw)LotteryDraws.Loto6x36Draw).DrawNumber });
            panel.Children.Add(new TextBlock { Text = ((BellaTro.Draws.NormeVoBaseDraw)LotteryDraws.Loto6x36Draw).DrawTime.ToShortDateString() });
            index.Content = panel;

            this.DrawsCombo.Items.Add(index);
            this.DrawsCombo.SelectedIndex = 0;

            // Extra draws are appended only if their key is not yet in the combo box, compared as
            // strings, so the current draw or a repeated key is listed once.
            if (((BellaTro.Draws.BingoDraw)(LotteryDraws.Loto6x36Draw)).OtherDraws != null
                && ((BellaTro.Draws.BingoDraw)(LotteryDraws.Loto6x36Draw)).OtherDraws.Count > 0)
            {
                foreach (var draw in ((BellaTro.Draws.BingoDraw)(LotteryDraws.Loto6x36Draw)).OtherDraws)
                {
                    var flag = true;
                    foreach (ComboBoxItem item in this.DrawsCombo.Items)
                    {
                        if (item.Tag.ToString() == draw.Key.ToString())
                        {
                            flag = false;
                            break;
                        }
                    }
                    if (flag)
                    {
                        index = new ComboBoxItem { Tag = draw.Key };
                        panel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Vertical };
                        panel.Children.Add(new TextBlock { Text = "Тираж №" + draw.Key, FontWeight = System.Windows.FontWeights.Regular, FontFamily = new System.Windows.Media.FontFamily("Roboto"), FontSize = 19, TextWrapping = System.Windows.TextWrapping.NoWrap  });
                        panel.Children.Add(new TextBlock { Text = draw.Value.ToShortDateString(), FontWeight = System.Windows.FontWeights.Regular, FontFamily = new System.Windows.Media.FontFamily("Roboto"), FontSize = 19, TextWrapping = System.Windows.TextWrapping.NoWrap });
                        index.Content = panel;

                        this.DrawsCombo.Items.Add(index);
                    }
                }
            }

            // The handler is attached only after SelectedIndex is set to 0, so the initial
            // selection does not reset AutoBet.
            this.DrawsCombo.SelectionChanged += new SelectionChangedEventHandler(this.ComboBoxChanged);

            // The jackpot caption is shown only when there is exactly one jackpot value and it is
            // positive; otherwise it is blank.
            if (((BellaTro.Draws.NormeVoBaseDraw)LotteryDraws.Loto6x36Draw).Jackpot.Length == 1 && ((BellaTro.Draws.NormeVoBaseDraw)LotteryDraws.Loto6x36Draw).Jackpot[0] > 0)
                this.JackpotTxt.Text = string.Format("Суперприз\n{0:N0} Р", ((BellaTro.Draws.NormeVoBaseDraw)LotteryDraws.Loto6x36Draw).Jackpot[0]);
            else this.JackpotTxt.Text = string.Empty;

            LoteryImageLoader.SetImage(this.GameImg, @"logos//Loto6x36.png", System.Windows.Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.LogoImg, @"button//Logo.png", System.Windows.Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.ExitImg, @"button//Back.png", System.Windows.Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.RefreshImg, @"button//Refresh.png", System.Windows.Visibility.Visible, false);

            // These two arrays are index-aligned: Tickets[i] is the radio button and
            // TicketGrids[i] its number grid, filled in ticket order by RedrawTickets.
            this.Tickets = new[] { this.Ticket1, this.Ticket2, this.Ticket3, this.Ticket4 };
            this.TicketGrids = new[] { this.Ticket1Grid, this.Ticket2Grid, this.Ticket3Grid, this.Ticket4Grid };
        }

        #endregion

        #region NormeVo IPage START

        #region События

        public event Action<NormeVoControlButton> onControlButtonClick;

        public event Action<NavigationBarButton> OnNavigationBarButtonClick;

        public event Action<ControlButton> OnControlButtonClick;

        public event Action<GUIElement> OnUIElementClick;

        #endregion

        #region Свойства

        /// <summary>
        /// Номер выбранного билета
        /// </summary>
        public string Combination
        {
            // Null before any ticket is chosen and empty after a refresh or redraw; Next_MouseDown
            // treats both as no selection.
            get { return TicketNumber; }
        }

        /// <summary>
        /// Цена отправляемой на обработку комбинации
        /// </summary>
        public decimal CombinationCost
        {
            get { return ((BellaTro.Draws.NormeVoBaseDraw)LotteryDraws.Loto6x36Draw).MinPrice; }
        }

        /// <summary>
        /// Номер выбранного тиража
        /// </summary>
        public long DrawNumber
        {
            get
            {
                // The Tag is unboxed with a cast to long, so it must hold a boxed long, and a
                // selected item must exist.
                ComboBoxItem item = (ComboBoxItem)DrawsCombo.Items[DrawsCombo.SelectedIndex];
                return (long)item.Tag;
            }
        }

        /// <summary>
        /// Умножитель для выбранного тиража
        /// </summary>
        public int Multiplier
        {
            get { return 1; }
        }

        /// <summary>
        /// Количество играемых розыгрышей
        /// </summary>
        public int DrawsCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Сообщение от страницы
        /// </summary>
        public string Message { get; private set; }

        #endregion

        #region Методы

        /// <summary>
        /// Any manual change of draw cancels automatic betting; RedrawTickets also triggers this
        /// when it restores the saved draw.
        /// </summary>
        private void ComboBoxChanged(object sender, SelectionChangedEventArgs e)
        {
            LotteryCurrentGame.AutoBet = false;
        }

        /// <summary>
        /// BeginInvoke queues the redraw on the page's dispatcher and returns at once, so this can
        /// be called from a non-UI thread.
        /// </summary>
        public void StopWait()
        {
            Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                this.RedrawTickets();
            }));
        }

        private void RedrawTickets()
        {
            try
            {
                // Exactly as many tickets as radio buttons (four) are required; any other count,
                // or a parse failure below, ends in the catch block.
                if (((BellaTro.Draws.BingoDraw)(LotteryDraws.Loto6x36Draw)).Tickets == null || ((BellaTro.Draws.BingoDraw)(LotteryDraws.Loto6x36Draw)).Tickets.Count != this.Tickets.Length)
                    throw new Exception();

                int i = 0, row, column;
                int[] numbers;
                foreach (KeyValuePair<string, string> ticket in ((BellaTro.Draws.BingoDraw)(LotteryDraws.Loto6x36Draw)).Tickets)
                {
                    row = 0;
                    column = 0;
                    // A ticket string is split on both '*' and '#': for example " 3*14#27 "
                    // becomes [3, 14, 27]; any non-numeric piece makes int.Parse throw.
                    numbers = ticket.Value.Trim().Replace('*', '#').Split('#').Select(int.Parse).ToArray();

                    this.Tickets[i].Tag = ticket.Key;
                    this.TicketGrids[i].Children.Clear();

                    // Numbers 1 to FieldSize are laid out six per row: j = 8 lands in row 1,
                    // column 1, since j = 7 wraps to row 1, column 0.
                    for (var j = 1; j <= LotteryDraws.Loto6x36Draw.FieldSize; j++)
                    {
                        Label label = new Label { Content = j.ToString(), HorizontalAlignment = System.Windows.HorizontalAlignment.Center, VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new System.Windows.Thickness(-5)};

                        if (numbers.Contains(j))
                        {
                            // The grey border is added before the label so the label is drawn on
                            // top of it; TicketMouseDown later finds these borders to recolour
                            // them.
                            Border b = new Border { Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFEBEBEB"))};

                            this.TicketGrids[i].Children.Add(b);
                            Grid.SetRow(b, row);
                            Grid.SetColumn(b, column);
                        }

                        this.TicketGrids[i].Children.Add(label);
                        Grid.SetRow(label, row);
                        Grid.SetColumn(label, column);

                        column++;
                        if (column == 6)
                        {
                            column = 0;
                            row++;
                        }
                    }

                    i++;
                }

                // Checking a temporary radio button in the "Ticket" group unchecks any other
                // button in that group, then it is removed, clearing the visible selection.
                RadioButton button = new RadioButton { GroupName = "Ticket" };
                this.LotteryGrd.Children.Add(button);
                button.IsChecked = true;
                this.LotteryGrd.Children.Remove(button);

                button = null;

                // Selection state is reset to none; it is restored below only if a saved
                // combination matches one of the new tickets.
                this.TicketNumber = string.Empty;

                SumPnl.Visibility = System.Windows.Visibility.Hidden;
                NextBtn.Opacity = 0.6;

                // A previously chosen ticket is reselected by matching its number against the new
                // tickets' tags, and its draw is reselected in the combo box.
                if (!string.IsNullOrEmpty(LotteryCurrentGame.Combination))
                {
                    if (LotteryCurrentGame.Combination == this.Ticket1.Tag.ToString())
                        this.TicketMouseDown(this.Ticket1, null);
                    else if (LotteryCurrentGame.Combination == this.Ticket2.Tag.ToString())
                        this.TicketMouseDown(this.Ticket2, null);
                    else if (LotteryCurrentGame.Combination == this.Ticket3.Tag.ToString())
                        this.TicketMouseDown(this.Ticket3, null);
                    else if (LotteryCurrentGame.Combination == this.Ticket4.Tag.ToString())
                        this.TicketMouseDown(this.Ticket4, null);
                    foreach (ComboBoxItem item in this.DrawsCombo.Items)
                    {
                        if (item.Tag.ToString() == LotteryCurrentGame.DrawNumber.ToString())
                        {
                            // Changing SelectedIndex raises ComboBoxChanged, which turns AutoBet
                            // off.
                            this.DrawsCombo.SelectedIndex = this.DrawsCombo.Items.IndexOf(item);
                            break;
                        }
                    }
                }

                // Random mode selects one of the four tickets once; AutoBet is set after
                // TicketMouseDown because that call turns AutoBet off.
                if (this.Randomize)
                {
                    var rnd = new Random().Next(4);
                    switch (rnd)
                    {
                        case 0: this.TicketMouseDown(this.Ticket1, null); break;
                        case 1: this.TicketMouseDown(this.Ticket2, null); break;
                        case 2: this.TicketMouseDown(this.Ticket3, null); break;
                        default: this.TicketMouseDown(this.Ticket4, null); break;
                    }
                    LotteryCurrentGame.AutoBet = true;
                    this.Randomize = false;
                }

                // The select-ticket sound is played at most once per page instance, on the first
                // successful redraw.
                if (!this.CaptionWasPlayed)
                {
                    this.CaptionWasPlayed = true;
                    this.PlaySound(LotterySound.SelectTicket);
                }

                // Full opacity on the refresh button is the flag Refresh_MouseDown checks, so
                // refresh works again only after a successful redraw.
                RefreshBtn.Opacity = 1;
                WaitPnl.Visibility = System.Windows.Visibility.Hidden;
            }
            catch
            {
                // The host is told through the Message button and reads this text from the Message
                // property.
                this.Message = "Не удалось получить билеты";
                this.ControlButtonClick(NormeVoControlButton.Message);
            }
        }

        /// <summary>
        /// Single path by which the page notifies its host; nothing happens when no handler is
        /// attached.
        /// </summary>
        private void ControlButtonClick(NormeVoControlButton cb)
        {
            if (this.onControlButtonClick != null)
                this.onControlButtonClick(cb);
        }

        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DrawsCount and Multiplier are both fixed at 1, so the check rests on the price limit
            // and a chosen ticket.
            if (this.CombinationCost > 0
                && this.CombinationCost <= NormeVoLimit.MaxTicketSum
                && !string.IsNullOrEmpty(this.Combination)
                && this.DrawsCount > 0
                && this.Multiplier > 0)
            {
                this.ControlButtonClick(NormeVoControlButton.Next);
            }
        }

        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ControlButtonClick(NormeVoControlButton.Back);
        }

        private void Refresh_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opacity doubles as an enabled state: the button dims to 0.6 here and is restored to
            // 1 only at the end of a successful RedrawTickets.
            if (this.RefreshBtn.Opacity == 1)
            {
                this.TicketNumber = string.Empty;

                this.NextBtn.Opacity = this.RefreshBtn.Opacity = 0.6;
                this.WaitPnl.Visibility = System.Windows.Visibility.Visible;
                this.ControlButtonClick(NormeVoControlButton.Refresh);
            }
        }

        /// <summary>
        /// Called by user clicks and by RedrawTickets with a null event argument; sender must be
        /// one of the ticket radio buttons.
        /// </summary>
        private void TicketMouseDown(object sender, System.Windows.RoutedEventArgs e)
        {
            RadioButton button = (RadioButton)sender;

            try
            {
                // Borders highlighted for the previous selection are turned back to grey before
                // the new ticket's borders are collected.
                if (this.Borders != null && this.Borders.Count > 0)
                {
                    foreach (Border b in this.Borders)
                    {
                        b.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFEBEBEB"));
                    }
                }

                this.Borders = new List<Border>();

                // The ticket's Content is cast to a Grid; its Border children are exactly the
                // chosen numbers drawn by RedrawTickets, and they turn yellow.
                Grid grid = (Grid)button.Content;
                foreach (var element in grid.Children)
                {
                    if (element is Border)
                    {
                        this.Borders.Add((Border)element);

                        ((Border)element).Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFDE68"));
                    }
                }
            }
            catch (Exception)
            {
            }

            // Any exception while recolouring is ignored, so the selection below is still
            // recorded.
            button.IsChecked = true;

            // The ticket's Tag, set from the ticket key in RedrawTickets, becomes the Combination
            // the host reads.
            this.TicketNumber = button.Tag.ToString();

            // The sum panel shows the draw's minimum price, the same value as CombinationCost.
            SumTxt.Text = string.Format("{0:N0} P", ((BellaTro.Draws.NormeVoBaseDraw)LotteryDraws.Loto6x36Draw).MinPrice);
            TicketTxt.Text = string.Format("№{0}", button.Tag.ToString());

            SumPnl.Visibility = System.Windows.Visibility.Visible;

            NextBtn.Opacity = 1;
            // A manual or restored pick cancels automatic betting; random mode turns it back on
            // after this call.
            LotteryCurrentGame.AutoBet = false;
        }

        /// <summary>
        /// Sound must be set before the event fires, because the host reads it from the Sound
        /// property in its handler.
        /// </summary>
        private void PlaySound(LotterySound sound)
        {
            this.Sound = sound;
            this.ControlButtonClick(NormeVoControlButton.PlaySound);
        }

        #endregion

        #endregion

        #region NormeVo IPage END

        #endregion

        #region UI общие свойства START

        // Требуемые объекты
        private RadioButton[] Tickets { get; set; } // RadioBtun Билетов
        /// <summary>
        /// Holds the selected ticket's key; Combination exposes it.
        /// </summary>
        private string TicketNumber { get; set; } // Номер выбранного билета
        private Grid[] TicketGrids { get; set; } // Grid внутри Ticket
        /// <summary>
        /// Borders currently highlighted in yellow, so the next selection can return them to grey.
        /// </summary>
        private List<Border> Borders { get; set; } // Список границ билетов, которые были перерисованы

        // Местные переменные
        private bool CaptionWasPlayed { get; set; } // Надпись проиграла хоть один раз
        /// <summary>
        /// Set from the constructor argument and cleared after the first random pick in
        /// RedrawTickets.
        /// </summary>
        private bool Randomize { get; set; } // Заполнить параметры

        #endregion

        #region UI общие свойства END

        /// <summary>
        /// Last sound requested through PlaySound, read by the host when it gets the PlaySound
        /// button.
        /// </summary>
        public LotterySound Sound { get; private set; }

        #endregion
    }
}
