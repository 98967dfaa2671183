/*
 * Main is a WPF page that lists lottery draws and handles the cabinet login and balance display,
 * and it reports every user action through a single event rather than acting on it. Two dispatcher
 * timers drive it: one rebuilds the lottery panels every 30 seconds, and the other spins the
 * cabinet icon each second while a balance request is pending. Login and balance requests are
 * two-step. The page sets a guard flag and raises an event, and a host later calls SetLoginResult
 * or DrawBalance, which queue work on the page's dispatcher and clear that flag. PrepareLogin
 * picks which of the logged-in and logged-out panels is visible from LotteryPlayer.LoggedIn.
 */
using ui.advert.NormeVo.Controls.Windows;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Debug = System.Diagnostics.Debug;

using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.Static;
using BellaTro.Draws;
using GUIModel.Model;

namespace ui.advert.NormeVo
{
    public partial class Main : Page, IPage
    {
        /// <summary>
        /// Single outgoing channel: every button, game choice, login, balance request and sound
        /// request on this page is raised here via ControlButtonClick.
        /// </summary>
        public event Action<NormeVoControlButton> onControlButtonClick;
        /// <summary>
        /// Holds the most recent login dialog, so its PhoneNumber and PinCode stay readable after
        /// ShowDialog returns.
        /// </summary>
        public LoginDialog LoginDlg
        {
            get;
            set;
        }
        /// <summary>
        /// Holds the most recent confirmation dialog created by ShowConfirmation.
        /// </summary>
        public ConfirmDialog ConfirmDlg
        {
            get;
            set;
        }
        private int TicketsOnGrid
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Each access builds a new array, and RedrawTick creates one Lottery control per entry in
        /// this order for LotteryPnl1.
        /// </summary>
        private NormeVoBaseDraw[] Draws1 { get { return new NormeVoBaseDraw[] { LotteryDraws.Loto12x24Draw, LotteryDraws.Top3Draw, LotteryDraws.DuelDraw, LotteryDraws.RapidoDraw, LotteryDraws.Rapido2Draw, LotteryDraws.KenoDraw, LotteryDraws.JokerDraw }; } }

        private NormeVoBaseDraw[] Draws2 { get { return new NormeVoBaseDraw[] { LotteryDraws.RusLotoDraw, LotteryDraws.HouseDraw, LotteryDraws.GoldenShoeDraw, LotteryDraws.Bingo75Draw, LotteryDraws.Loto6x36Draw }; } }

        private NormeVoBaseDraw[] Draws3 { get { return new NormeVoBaseDraw[] { LotteryDraws.Loto7x49Draw, LotteryDraws.Loto4x20Draw, LotteryDraws.Loto6x45Draw, LotteryDraws.Loto5x36Draw, LotteryDraws.ZodiacDraw, LotteryDraws.MatchBallDraw }; } }

        /// <summary>
        /// True from the moment RefreshBalance raises UpdateBalance until DrawBalance runs. While
        /// it is set, BalanceTick spins the icon and RefreshBalance will not send a second request.
        /// </summary>
        private bool BalanceAlreadyUpdate
        {
            get;
            set;
        }
        /// <summary>
        /// Set when a login is submitted and cleared only by SetLoginResult; while true, clicks on
        /// the login button while logged out do nothing.
        /// </summary>
        private bool LoginInProgress
        {
            get;
            set;
        }

        private DispatcherTimer BalanceTimer
        {
            get;
            set;
        }

        private DispatcherTimer RedrawTimer
        {
            get;
            set;
        }


        /// <summary>
        /// Handlers of the PlaySound button read this property, so it must be assigned before the
        /// event is raised.
        /// </summary>
        public LotterySound Sound
        {
            get;
            private set;
        }
        /// <summary>
        /// Stores the sound first and then raises PlaySound, so a subscriber reading Sound sees the
        /// new value.
        /// </summary>
        private void PlaySound(LotterySound sound)
        {
            this.Sound = sound;
            this.ControlButtonClick(NormeVoControlButton.PlaySound);
        }

        public Main()
        {
            InitializeComponent();

            LoteryImageLoader.SetImage(this.LogoImg, "button//Logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.UpImg, "button//Up.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.DownImg, "button//Down.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.RandomTicketImg, "button//randomTicket.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.CabinetImg, "button//cabinet.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.PaymentImg, "button//payment.png", Visibility.Visible, false);

            this.LoginInProgress = false;
            this.BalanceAlreadyUpdate = false;

            // Fires every second, but the tick only animates when a balance update is pending.
            this.BalanceTimer = new DispatcherTimer();
            this.BalanceTimer.Tick += new EventHandler(this.BalanceTick);
            this.BalanceTimer.Interval = new TimeSpan(0, 0, 1);
            this.BalanceTimer.Start();

            // Fills the panels at once; otherwise they would stay empty until the first 30-second
            // redraw tick.
            this.RedrawTick(null, null);

            this.RedrawTimer = new DispatcherTimer();
            this.RedrawTimer.Tick += new EventHandler(this.RedrawTick);
            this.RedrawTimer.Interval = new TimeSpan(0, 0, 30);
            this.RedrawTimer.Start();

            // Sets up the cabinet button from the current login state, showing the default message
            // when logged out.
            this.PrepareLogin("Вход в кабинет");
        }

        /// <summary>
        /// Shared handler for the up and down buttons. It animates the scroll viewer by 555 units,
        /// negative for up. Pressing one direction restores full opacity on the opposite button,
        /// and the pressed button dims to 0.6 when the target reaches either end.
        /// </summary>
        private void Scroll_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Button sendr = sender as Button;
            if (sendr != null)
            {
                Double offset = 555;
                TimeSpan dur = TimeSpan.FromSeconds(0.35);

                if (sendr == this.UpBtn)
                {
                    offset *= -1;
                    DownBtn.Opacity = 1;
                }
                else
                {
                    UpBtn.Opacity = 1;
                }

                // Refreshes layout so VerticalOffset, ExtentHeight and ViewportHeight are current
                // before the animation range is computed.
                this.ScrollVwr.UpdateLayout();
                Double from = this.ScrollVwr.VerticalOffset;

                DoubleAnimation animation = new DoubleAnimation
                {
                    Duration = dur,
                    From = from,
                    To = from + offset,
                    AccelerationRatio = 0.5,
                    DecelerationRatio = 0.25,
                };
                animation.Duration.Add(TimeSpan.FromSeconds(0.15));

                Storyboard s = new Storyboard();
                s.Children.Add(animation);
                Storyboard.SetTarget(animation, ScrollVwr);
                Storyboard.SetTargetProperty(animation, new PropertyPath(ScrollAnimation.VerticalOffsetProperty));
                s.Begin();

                // The end check uses the requested target, not the final offset. For example, with
                // extent 1500 and viewport 600 the limit is 900: scrolling down from 555 targets
                // 1110, which is at least 900, so the down button dims.
                if ((animation.To <= 0) || (animation.To >= this.ScrollVwr.ExtentHeight - this.ScrollVwr.ViewportHeight))
                {
                    sendr.Opacity = 0.6;
                    return;
                }
                sendr.Opacity = 1;
            }
        }

        /// <summary>
        /// Marks wheel input handled so the viewer does not scroll by wheel; scrolling happens only
        /// through the up and down buttons.
        /// </summary>
        private void ScrollVwr_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Queued on the page dispatcher, so it can be called from a non-UI thread. A false or null
        /// dialog result (closed without confirming) raises Exit, and true requests the
        /// SelectLottery sound.
        /// </summary>
        public void ShowConfirmation()
        {
            this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                this.ConfirmDlg = new ConfirmDialog();
                bool? dialogResult = this.ConfirmDlg.ShowDialog();
                if ((dialogResult == false) || (dialogResult == null))
                {
                    this.ControlButtonClick(NormeVoControlButton.Exit);
                }
                else
                {
                    this.PlaySound(LotterySound.SelectLottery);
                }
            }));
        }

        /// <summary>
        /// Both panels are hidden first and then exactly one is shown: the green-styled panel with
        /// phone and balance when logged in, otherwise the plain panel showing the message.
        /// </summary>
        private void PrepareLogin(String message = "Вход в кабинет")
        {
            // Matches the literal Login_MouseDown passes while a login is running; that case swaps
            // in the update image and spins it one full turn over one second.
            if (message == "Выполняется вход...")
            {
                LoteryImageLoader.SetImage(CabinetImg, "button//update.png", Visibility.Visible, false);
                transform.BeginAnimation(RotateTransform.AngleProperty, new DoubleAnimation { From = 0, To = 360, Duration = TimeSpan.FromSeconds(1) });
            }
            else
            {
                LoteryImageLoader.SetImage(CabinetImg, "button//cabinet.png", Visibility.Visible, false);
            }

            this.UnLoggedPanel.Visibility = this.LoggedPanel.Visibility = System.Windows.Visibility.Hidden;
            if (LotteryPlayer.LoggedIn == true)
            {
                var style = this.FindResource("MenuButtonGrn") as Style;
                this.LoginBtn.Style = style;
                this.LoginTxt.Text = LotteryPlayer.PhoneString;
                this.BalanceTxt.Text = LotteryPlayer.BalanceString;
                this.LoggedPanel.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                var style = this.FindResource("MenuButton") as Style;
                this.LoginBtn.Style = style;
                this.CabinetTxt.Text = message;
                this.UnLoggedPanel.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Queued on the page dispatcher. It redraws the cabinet panel, showing the given message
        /// if still logged out, then clears LoginInProgress so another login can be started.
        /// </summary>
        public void SetLoginResult(String errorMessage)
        {
            this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                this.PrepareLogin(errorMessage);
                this.LoginInProgress = false;
            }));
        }

        /// <summary>
        /// Maps each game to its matching control button one to one. A game with no case falls to
        /// default and raises nothing.
        /// </summary>
        private void OnLotteryClick(NormeVoGame game)
        {
            switch (game)
            {
                case NormeVoGame.Loto7x49:
                    this.ControlButtonClick(NormeVoControlButton.GameLoto7x49);
                    break;
                case NormeVoGame.Top3:
                    this.ControlButtonClick(NormeVoControlButton.GameTop3);
                    break;
                case NormeVoGame.Loto4x20:
                    this.ControlButtonClick(NormeVoControlButton.GameLoto4x20);
                    break;
                case NormeVoGame.Loto6x36:
                    this.ControlButtonClick(NormeVoControlButton.GameLoto6x36);
                    break;
                case NormeVoGame.RusLoto:
                    this.ControlButtonClick(NormeVoControlButton.GameRusLoto);
                    break;
                case NormeVoGame.GoldenShoe:
                    this.ControlButtonClick(NormeVoControlButton.GameGoldenShoe);
                    break;
                case NormeVoGame.Loto6x45:
                    this.ControlButtonClick(NormeVoControlButton.GameLoto6x45);
                    break;
                case NormeVoGame.House:
                    this.ControlButtonClick(NormeVoControlButton.GameHouse);
                    break;
                case NormeVoGame.Loto12x24:
                    this.ControlButtonClick(NormeVoControlButton.GameLoto12x24);
                    break;
                case NormeVoGame.Loto5x36:
                    this.ControlButtonClick(NormeVoControlButton.GameLoto5x36);
                    break;
                case NormeVoGame.Duel:
                    this.ControlButtonClick(NormeVoControlButton.GameDuel);
                    break;
                case NormeVoGame.Bingo75:
                    this.ControlButtonClick(NormeVoControlButton.GameBingo75);
                    break;
                case NormeVoGame.MatchBall:
                    this.ControlButtonClick(NormeVoControlButton.GameMatchBall);
                    break;
                case NormeVoGame.Rapido:
                    this.ControlButtonClick(NormeVoControlButton.GameRapido);
                    break;
                case NormeVoGame.Rapido2:
                    this.ControlButtonClick(NormeVoControlButton.GameRapido2);
                    break;
                case NormeVoGame.Zodiac:
                    this.ControlButtonClick(NormeVoControlButton.GameZodiac);
                    break;
                case NormeVoGame.Keno:
                    this.ControlButtonClick(NormeVoControlButton.GameKeno);
                    break;
                case NormeVoGame.Joker:
                    this.ControlButtonClick(NormeVoControlButton.GameJoker);
                    break;
                default:
                    break;
            }
        }
        private void OnSpecilaLotteryClick()
        {
            this.ControlButtonClick(NormeVoControlButton.SpecialGame);
        }

        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<ControlButton> OnControlButtonClick;
        public event Action<GUIElement> OnUIElementClick;

        /// <summary>
        /// The null check keeps a click from throwing when no handler is attached.
        /// </summary>
        private void ControlButtonClick(NormeVoControlButton  button)
        {
            if (this.onControlButtonClick != null)
            {
                this.onControlButtonClick(button);
            }
        }
        private void Exit_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ControlButtonClick(NormeVoControlButton.Exit);
        }

        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ControlButtonClick(NormeVoControlButton.Next);
        }
        private void Random_MouseDown(object sender, MouseButtonEventArgs e) 
        {
            this.ControlButtonClick(NormeVoControlButton.RandomGame);
        }

        /// <summary>
        /// When logged in, this acts as Next. When logged out, it opens the modal login dialog
        /// unless a login is already running. On confirmation it marks the login in progress, shows
        /// the in-progress state, calls LotteryPlayer.LogIn and raises Login. On cancel it restores
        /// the default panel.
        /// </summary>
        private void Login_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (LotteryPlayer.LoggedIn)
            {
                this.ControlButtonClick(NormeVoControlButton.Next);
            }
            else
            {
                if (this.LoginInProgress == false)
                {
                    this.LoginDlg = new LoginDialog();
                    bool? dialogResult = this.LoginDlg.ShowDialog();
                    if ((dialogResult == true) && (dialogResult != null))
                    {
                        this.LoginInProgress = true;
                        this.PrepareLogin("Выполняется вход...");
                        LotteryPlayer.LogIn(this.LoginDlg.PhoneNumber, this.LoginDlg.PinCode);
                        this.ControlButtonClick(NormeVoControlButton.Login);
                    }
                    else
                    {
                        this.PrepareLogin();
                    }
                }
            }
        }

        /// <summary>
        /// Queued on the page dispatcher. It restores the cabinet image, shows the current balance
        /// and clears BalanceAlreadyUpdate, which stops the BalanceTick spin and lets
        /// RefreshBalance send a new request.
        /// </summary>
        public void DrawBalance()
        {
            this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                LoteryImageLoader.SetImage(CabinetImg, "button//cabinet.png", Visibility.Visible, false);
                this.BalanceTxt.Text = LotteryPlayer.BalanceString;
                this.BalanceAlreadyUpdate = false;
            }));
        }

        /// <summary>
        /// Each panel is cleared before refilling, so repeated ticks replace the controls instead
        /// of adding to them; each new control gets its own click subscription.
        /// </summary>
        private void RedrawTick(object sender, EventArgs e)
        {
            this.LotteryPnl0.Children.Clear();
            if (LotteryDraws.RusLotoDraw.OtherDraws != null)
            {
                foreach (var o in LotteryDraws.RusLotoDraw.OtherDraws)
                {
                    // Only the first entry whose key equals the special draw number is used. The
                    // loop breaks after adding it, so panel 0 holds at most one control.
                    if (o.Key == GameHelper.RusLotoSpecialDrawNumber)
                    {
                        // The third argument is 70 minutes before the draw value; for example, a
                        // draw at 20:00 gives 18:50.
                        var x = new NormeVoBaseDraw(o.Key, o.Value, o.Value.AddMinutes(-70), LotteryDraws.RusLotoDraw.MinPrice, new decimal[1]);

                        var j = new ui.advert.NormeVo.Controls.SpecialLottery(x);
                        j.OnLotteryClick += this.OnSpecilaLotteryClick;
                        this.LotteryPnl0.Children.Add(j);
                        break;
                    }
                }
            }

            this.LotteryPnl1.Children.Clear();
            foreach (var l in this.Draws1)
            {
                var i = new ui.advert.NormeVo.Controls.Lottery(l);
                i.OnLotteryClick += this.OnLotteryClick;
                this.LotteryPnl1.Children.Add(i);
            }

            this.LotteryPnl2.Children.Clear();
            foreach (var l in this.Draws2)
            {
                var i = new ui.advert.NormeVo.Controls.Lottery(l);
                i.OnLotteryClick += this.OnLotteryClick;
                this.LotteryPnl2.Children.Add(i);
            }

            this.LotteryPnl3.Children.Clear();
            foreach (var l in this.Draws3)
            {
                var i = new ui.advert.NormeVo.Controls.Lottery(l);
                i.OnLotteryClick += this.OnLotteryClick;
                this.LotteryPnl3.Children.Add(i);
            }
        }


        /// <summary>
        /// Spins the icon one turn per tick while a balance request is pending, so it keeps
        /// rotating until DrawBalance clears the flag.
        /// </summary>
        private void BalanceTick(object sender, EventArgs e)
        {
            if (this.BalanceAlreadyUpdate)
            {
                transform.BeginAnimation(RotateTransform.AngleProperty, new DoubleAnimation { From = 0, To = 360, Duration = TimeSpan.FromSeconds(1) });
            }
        }

        /// <summary>
        /// Does nothing when logged out. Otherwise it needs force or
        /// LotteryPlayer.NeedUpdateBalance, and no request already pending; it then shows the
        /// refresh image, sets the pending flag and raises UpdateBalance.
        /// </summary>
        public void RefreshBalance(bool force = false)
        {
            if (LotteryPlayer.LoggedIn)
            {
                if ((force == true) || (LotteryPlayer.NeedUpdateBalance == true))
                {
                    if (this.BalanceAlreadyUpdate == false)
                    {
                        LoteryImageLoader.SetImage(CabinetImg, "button//refresh.png", Visibility.Visible, false);
                        this.BalanceAlreadyUpdate = true;
                        this.ControlButtonClick(NormeVoControlButton.UpdateBalance);
                    }
                }
            }
        }

        /// <summary>
        /// A click always forces the refresh, bypassing NeedUpdateBalance but not the
        /// pending-request guard.
        /// </summary>
        private void RefreshBalanceImg_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RefreshBalance(true);
        }
    }
}
