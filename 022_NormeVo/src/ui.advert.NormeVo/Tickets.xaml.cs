/*
 * Implements the kiosk page that lists the player's lottery tickets from
 * LotteryPlayer.TicketsHistory, scrolls that list with animated buttons, and lets the player open
 * a ticket or claim a win. The page does not act on these choices itself: it stores the needed
 * data in public properties (OpenID, WinHlpr, PinDlg) and then raises onControlButtonClick with a
 * NormeVoControlButton value for the hosting code to handle. Because each property is set before
 * its event is raised, a handler can read it during the call. Refresh and SetTickets(true) rebuild
 * the panel and ask the host for fresh data through the same event.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.Static;
using GUIModel.Model;
using ui.Shared.Structs;
using ui.Shared.PageInterfaces;
using ui.advert.NormeVo.Helpers;
using ui.advert.NormeVo.Controls;
using ui.advert.NormeVo.Controls.Windows;

namespace ui.advert.NormeVo
{
    /// <summary>
    /// Логика взаимодействия для Tickets.xaml
    /// </summary>
    public partial class Tickets : Page, IPage
    {
        #region IPage

        /// <summary>
        /// Raised through ControlButtonClick, which skips the call when nothing is subscribed.
        /// </summary>
        public event Action<NormeVoControlButton> onControlButtonClick;

        #endregion

        #region public prop

        /// <summary>
        /// Диалог ПИН-кода
        /// </summary>
        public PinCodeDialog PinDlg { get; set; }
        /// <summary>
        /// Помошник по пин-кодам 
        /// </summary>
        public PinCodeHelper PinHlpr { get; private set; }
        /// <summary>
        /// Помошник по выигрышам
        /// </summary>
        public WinHelper WinHlpr { get; private set; }
        /// <summary>
        /// Сообщение
        /// </summary>
        public string Message { get; private set; }
        /// <summary>
        /// Билет на открытие
        /// </summary>
        public long OpenID { get; private set; }

        #endregion

        #region .ctor

        /// <summary>
        /// .ctor
        /// </summary>
        public Tickets()
        {
            // Must run first, because the lines below use named elements created from the XAML.
            InitializeComponent();

            // The warning stays hidden until a claim is over the limit, when the Warning
            // storyboard is started.
            WarningTxt.Visibility = Visibility.Collapsed;
            WinHlpr = null;
            PinHlpr = null;

            LoteryImageLoader.SetImage(LogoImg,    "button//Logo.png");
            LoteryImageLoader.SetImage(BackImg,    "button//Back.png");
            LoteryImageLoader.SetImage(RefreshImg, "button//Refresh.png");
            LoteryImageLoader.SetImage(UpImg,      "button//Up.png");
            LoteryImageLoader.SetImage(DownImg,    "button//Down.png");
        }

        /// <summary>
        /// Each Up or Down click animates the scroll by 435 units, with Up using a negative value.
        /// Example: offset 0, extent minus viewport 400, Down gives a target of 435, which is at
        /// least 400, so Down is dimmed to 0.6. Clicking one direction always restores full opacity
        /// on the opposite button.
        /// </summary>
        private void Scroll_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var btn = sender as Button;

            if (btn != null)
            {
                var delta = 435d;
                var duration = TimeSpan.FromSeconds(0.35);

                if (btn == UpBtn)
                {
                    delta *= -1;
                    DownBtn.Opacity = 1;
                }
                else
                {
                    UpBtn.Opacity = 1;
                }

                // Refreshes layout so VerticalOffset, ExtentHeight and ViewportHeight match the
                // current ticket content before the target is computed.
                ScrollVwr.UpdateLayout();

                var offset = ScrollVwr.VerticalOffset;

                var da = new DoubleAnimation()
                {
                    Duration = duration,
                    From = offset,
                    To = (offset + delta),
                    AccelerationRatio = 0.5,
                    DecelerationRatio = 0.25
                };

                var sb = new Storyboard();
                sb.Children.Add(da);
                Storyboard.SetTarget(da, ScrollVwr);
                Storyboard.SetTargetProperty(da, new PropertyPath(ScrollAnimation.VerticalOffsetProperty));
                sb.Begin();

                // The check uses the unclamped target, so a button dims as soon as one step
                // reaches or passes either end.
                if (da.To <= 0 || da.To >= (ScrollVwr.ExtentHeight - ScrollVwr.ViewportHeight))
                {
                    btn.Opacity = 0.6;
                }
                else
                {
                    btn.Opacity = 1;
                }
            }
        }

        /// <summary>
        /// Marking the wheel event handled stops wheel scrolling, leaving the Up and Down buttons
        /// as the scroll controls.
        /// </summary>
        private void ScrollVwr_MouseWheel(Object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
        }

        #endregion

        #region public part

        #region page content

        /// <summary>
        /// Установка билетов
        /// </summary>
        public void SetTickets(Boolean needUpdate = false)
        {
            // Queues the work on the page's dispatcher, so it can be called from another thread;
            // it returns before the panel is rebuilt.
            Dispatcher.BeginInvoke((ThreadStart)delegate()
            {
                PrepareTickets(needUpdate);
            });
        }

        /// <summary>
        /// Always clears the panel first. With needUpdate true the spinner stays visible, no
        /// tickets are added, and the host is asked to refresh.
        /// </summary>
        private void PrepareTickets(Boolean needUpdate)
        {
            SpinerPnl.Visibility = Visibility.Visible;
            TicketsPnl.Children.Clear();

            if (needUpdate)
            {
                ControlButtonClick(NormeVoControlButton.Refresh);
            }
            else
            {
                SpinerPnl.Visibility = Visibility.Collapsed;

                // A null or empty history shows a single label instead of tickets.
                if (LotteryPlayer.TicketsHistory == null || LotteryPlayer.TicketsHistory.Count == 0)
                {
                    TicketsPnl.Children.Add(
                        new Label()
                        {
                            Content = "Билетов не найдено",
                            Margin = new Thickness(50),
                            FontSize = 30,
                            HorizontalAlignment = HorizontalAlignment.Center,
                        });
                }
                else
                {
                    Ticket ticket;

                    foreach (var item in LotteryPlayer.TicketsHistory)
                    {
                        ticket = new Ticket(item);
                        TicketsPnl.Children.Add(ticket);

                        // Each new Ticket control forwards its clicks to this page; the old
                        // controls were removed by the Clear above.
                        ticket.OnTicketGetWinClick += OnTicketGetWinClick;
                        ticket.OnTicketOpenClick += OnTicketOpenClick;
                    }
                }
            }
        }

        /// <summary>
        /// An unknown ID or a zero win sum does nothing.
        /// </summary>
        private void OnTicketGetWinClick(Int64 ticketID)
        {
            var ticket = LotteryPlayer.TicketsHistory.FirstOrDefault(x => x.TicketID == ticketID);

            if (ticket != null && ticket.WinSum > 0)
            {
                // The check is strict, so a win equal to MaxWinSum shows the warning instead of
                // the PIN dialog.
                if (ticket.WinSum < NormeVoLimit.MaxWinSum)
                {
                    // Asks for a 4-character code from SMS and shows the ticket number.
                    PinDlg = new PinCodeDialog(4, $"Номер билета: {ticket.TicketNumber}\n\nВведите код выигрыша из СМС:");

                    // Accept is turned off before the modal dialog. A cancel turns it back on,
                    // while a confirmed code leaves it off and raises GetWin once WinHlpr holds
                    // the phone, ticket, code and sum.
                    ControlButtonClick(NormeVoControlButton.DeactivateAccept);

                    if (PinDlg.ShowDialog() == true)
                    {
                        WinHlpr = new WinHelper(LotteryPlayer.PhoneNumber, ticket.TicketID, PinDlg.PinCode, ticket.WinSum);
                        ControlButtonClick(NormeVoControlButton.GetWin);
                    }
                    else
                    {
                        ControlButtonClick(NormeVoControlButton.ActivateAccept);
                    }
                }
                else
                {
                    // Shows the over-limit text using the Warning storyboard from the page
                    // resources.
                    WarningTxt.Text = "Сумма выигрыша слишком велика" + Environment.NewLine + "для получения на автомате";
                    (FindResource("Warning") as Storyboard).Begin(WarningTxt);
                }
            }
        }

        private void OnTicketOpenClick(Int64 ticketID)
        {
            // Stored before the event so the OpenTicket handler can read which ticket to open.
            OpenID = ticketID;
            ControlButtonClick(NormeVoControlButton.OpenTicket);
        }

        #endregion

        #region INavigationPanelContent

        /// <summary>
        /// Событие выбора панели навигации
        /// </summary>
        public event Action<NavigationBarButton> OnNavigationBarButtonClick;

        /// <summary>
        /// Событие клика управляемой кнопки страницы
        /// </summary>
        public event Action<ControlButton> OnControlButtonClick;

        /// <summary>
        /// Событие выбора UI-элемента
        /// </summary>
        public event Action<GUIElement> OnUIElementClick;

        #endregion

        #endregion

        #region private part

        #region Page events

        /// <summary>
        /// Событие управляющей кнопки
        /// </summary>
        /// <param name="cb">Управляющая кнопка</param>
        private void ControlButtonClick(NormeVoControlButton cb)
        {
            // Raises only when at least one handler is attached.
            if (onControlButtonClick != null)
            {
                onControlButtonClick(cb);
            }
        }

        private void Back_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Back);
        }

        private void Refresh_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            // Runs on the UI thread that fired the click, so the dispatcher in SetTickets is not
            // needed here.
            PrepareTickets(true);
        }

        private void GetWin_MouseDown(Object sender, MouseButtonEventArgs e)
        {
        }

        private void Confirm_MouseDown(Object sender, MouseButtonEventArgs e)
        {
            // Accept is turned off before ChangeBalance is sent to the host.
            ControlButtonClick(NormeVoControlButton.DeactivateAccept);
            onControlButtonClick(NormeVoControlButton.ChangeBalance);
        }

        #endregion

        #endregion
    }
}
