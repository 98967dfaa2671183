/*
 * Drives the lottery's main page. The constructor resets per-session player and prepayment state
 * and starts sounds. From then on, every button press arrives at one handler, which either
 * replaces Application.CurrentPageType with another page (a game, the cabinet or the theme index)
 * or starts a worker thread. Login and balance refresh run on those threads: they call
 * Application.WebService, write the result into the shared Static.LotteryPlayer and report back
 * through Page. Each new press aborts the previous worker of its kind, and
 * BeforeNavigateOnNextPage aborts both workers and closes the page's dialogs before the page is
 * left.
 */
using System.Threading;
using System.Windows;
using ZenneTro.UI.Advert.NormeVo.Helpers;
using ZenneTro.UI.Base.Implementations;
using BellaTro;
using BellaTro.Draws;
using BellaTro.Enums;
using BellaTro.RequestResponse;

using Static = BellaTro.Static;

namespace ZenneTro.UI.Advert.NormeVo
{
    internal class NormeVoMain : BasePageType<ui.advert.NormeVo.Main>
    {
        /// <summary>
        /// Worker running Login. It is held so that a repeated Login press, or leaving the page,
        /// can abort it.
        /// </summary>
        private Thread LoginThread { get; set; }

        /// <summary>
        /// Worker running UpdateBalance. It is held so that a repeated refresh, or leaving the
        /// page, can abort it.
        /// </summary>
        private Thread BalanceThread { get; set; }

        /// <summary>
        /// True when the page is the entry into the lottery. In the constructor it selects the
        /// background music instead of the selection sound, and it makes DownloadComplete show the
        /// confirmation dialog.
        /// </summary>
        private bool FirstRun { get; set; }

        /// <summary>
        /// Для проигрывания звуков.
        /// </summary>
        private LotteryMusicPlayer MusicPlayer { get; set; }

        /// <summary>
        /// firstRun defaults to false, so pages that return here (message, offer, phone and game
        /// pages) get the short selection sound, while the first entry starts the background music
        /// instead.
        /// </summary>
        public NormeVoMain(App app, bool firstRun = false)
            : base(app)
        {
            // Every arrival at the main page starts with a zero BalanceDelta and an empty
            // Application.Prepayment, discarding whatever a previous game or payment flow left
            // there.
            Static.LotteryPlayer.BalanceDelta = 0;

            Application.Prepayment.Clear();

            FirstRun = firstRun;

            // The player receives app.SoundsIsOn; the background-music branch below checks the
            // same flag itself.
            MusicPlayer = new LotteryMusicPlayer(app.SoundsIsOn);

            if (!FirstRun)
            {
                MusicPlayer.PlaySound(ui.advert.NormeVo.Helpers.LotterySound.SelectLottery);
            }
            else
            {
                // With sounds off, nothing is played on first entry. The background player is
                // created once and kept on App, so later first entries reuse the same instance,
                // and Exit and Handle can stop it.
                if (app.SoundsIsOn)
                {
                    // когда запускаем саму лотерею в первый раз проигрываем музыку
                    if (app.NormeVoBackgroundPlayer == null)
                        app.NormeVoBackgroundPlayer = new global::Helpers.BackgroundPlayer("normevo//background1.mp3");
                    // Play is called even when the player already existed from an earlier entry.
                    app.NormeVoBackgroundPlayer.Play();
                }
            }

            // The page is built after the sound setup, and its onControlButtonClick event routes
            // each of its buttons to Page_onControlButtonClick.
            Page = new ui.advert.NormeVo.Main();
            Page.onControlButtonClick += Page_onControlButtonClick;
        }

        /// <summary>
        /// Dispatches one page button. Navigation cases replace Application.CurrentPageType with a
        /// new page object. Buttons that need the network start a thread instead, so the handler
        /// returns at once. Buttons not listed fall to default and do nothing.
        /// </summary>
        private void Page_onControlButtonClick(NormeVoControlButton obj)
        {
            switch (obj)
            {
                case NormeVoControlButton.Exit:
                    {
                        // Leaving the lottery logs the player out and stops the background music
                        // only if it exists and is playing. It then opens the start page of the
                        // current interface theme: QiwiIndex for the Qiwi theme, RegionalIndex for
                        // any other theme.
                        Static.LotteryPlayer.LogOut();

                        if (Application.NormeVoBackgroundPlayer != null && Application.NormeVoBackgroundPlayer.MusicPlays)
                        {
                            Application.NormeVoBackgroundPlayer.Stop();
                        }

                        if (Application.CurrentInterfaceTheme == ui.Shared.Structs.InterfaceTheme.Qiwi)
                        {
                            Application.CurrentPageType = new Themes.RU.Qiwi.QiwiIndex(Application);
                            break;
                        }
                        else
                        {
                            Application.CurrentPageType = new Themes.RU.Regional.RegionalIndex(Application);
                            break;
                        }
                    }

                case NormeVoControlButton.RandomGame:
                    {
                        // FirstNextDraw picks the game; with no upcoming draw, the button does
                        // nothing. The game page gets true as its second argument, and the last
                        // five games also get true as their third. For NormeVoRusLoto these are
                        // loadTickets and randomize, so a random RusLoto reserves fresh tickets
                        // and randomizes the page. A game missing from this switch leaves the
                        // current page unchanged.
                        NormeVoBaseDraw nextDraw = Static.LotteryDraws.FirstNextDraw;
                        if (nextDraw == null)
                        {
                            break;
                        }
                        switch (nextDraw.Game)
                        {
                            case NormeVoGame.Loto4x20: Application.CurrentPageType = new NormeVoLoto4x20(Application, true); break;
                            case NormeVoGame.Loto6x45: Application.CurrentPageType = new NormeVoLoto6x45(Application, true); break;
                            case NormeVoGame.MatchBall: Application.CurrentPageType = new NormeVoMatchBall(Application, true); break;
                            case NormeVoGame.Loto5x36: Application.CurrentPageType = new NormeVoLoto5x36(Application, true); break;
                            case NormeVoGame.Zodiac: Application.CurrentPageType = new NormeVoZodiac(Application, true); break;
                            case NormeVoGame.Rapido: Application.CurrentPageType = new NormeVoRapido(Application, true); break;
                            case NormeVoGame.Rapido2: Application.CurrentPageType = new NormeVoRapido2(Application, true); break;
                            case NormeVoGame.Loto12x24: Application.CurrentPageType = new NormeVoLoto12x24(Application, true); break;
                            case NormeVoGame.Duel: Application.CurrentPageType = new NormeVoDuel(Application, true); break;
                            case NormeVoGame.Top3: Application.CurrentPageType = new NormeVoTop3(Application, true); break;
                            case NormeVoGame.Keno: Application.CurrentPageType = new NormeVoKeno(Application, true); break;
                            case NormeVoGame.Loto7x49: Application.CurrentPageType = new NormeVoLoto7x49(Application, true); break;
                            case NormeVoGame.Joker: Application.CurrentPageType = new NormeVoJoker(Application, true); break;
                            case NormeVoGame.House: Application.CurrentPageType = new NormeVoHouse(Application, true, true); break;
                            case NormeVoGame.Loto6x36: Application.CurrentPageType = new NormeVoLoto6x36(Application, true, true); break;
                            case NormeVoGame.GoldenShoe: Application.CurrentPageType = new NormeVoGoldenShoe(Application, true, true); break;
                            case NormeVoGame.Bingo75: Application.CurrentPageType = new NormeVoBingo75(Application, true, true); break;
                            case NormeVoGame.RusLoto: Application.CurrentPageType = new NormeVoRusLoto(Application, true, true); break;
                            default: break;
                        }
                        break;
                    }
                case NormeVoControlButton.PlaySound:
                    {
                        // Page.Sound names the sound the page asks for; it is played through
                        // MusicPlayer, which was built with app.SoundsIsOn.
                        MusicPlayer.PlaySound(Page.Sound);
                        break;
                    }
                case NormeVoControlButton.Next:
                    {
                        // Without a logged-in player, the cabinet button does nothing.
                        if (Static.LotteryPlayer.LoggedIn)
                        {
                            Application.CurrentPageType = new NormeVoCabinet(Application);
                        }
                        break;
                    }
                case NormeVoControlButton.UpdateBalance:
                    {
                        // A balance refresh is ignored when logged out. A running refresh is
                        // aborted and replaced, so repeated presses leave at most one
                        // UpdateBalance worker.
                        if (Static.LotteryPlayer.LoggedIn)
                        {
                            if (BalanceThread != null)
                            {
                                BalanceThread.Abort();
                                BalanceThread = null;
                            }
                            BalanceThread = new Thread(() => UpdateBalance());
                            BalanceThread.Start();
                        }
                        break;
                    }
                case NormeVoControlButton.SpecialGame:
                    {
                        // The special RusLoto draw page gets true and false, the same arguments as
                        // the plain RusLoto button below.
                        Application.CurrentPageType = new NormeVoRusLotoSpecial(Application, true,false);
                        break;
                    }
                case NormeVoControlButton.GameLoto4x20:
                    {
                        // Direct game buttons pass false where the random route passes true. The
                        // three-argument games keep true first and pass false second.
                        Application.CurrentPageType = new NormeVoLoto4x20(Application, false);
                        break;
                    }
                case NormeVoControlButton.GameJoker:
                    {
                        Application.CurrentPageType = new NormeVoJoker(Application, false);
                        break;
                    }
                case NormeVoControlButton.GameRusLoto:
                    {
                        // For RusLoto this means loadTickets true, so tickets are reserved anew,
                        // and randomize false.
                        Application.CurrentPageType = new NormeVoRusLoto(Application, true,false);
                        break;
                    }
                case NormeVoControlButton.GameBingo75:
                    {
                        Application.CurrentPageType = new NormeVoBingo75(Application,true, false);
                        break;
                    }
                case NormeVoControlButton.GameLoto6x45:
                    {
                        Application.CurrentPageType = new NormeVoLoto6x45(Application, false);
                        break;
                    }
                case NormeVoControlButton.GameMatchBall:
                    {
                        Application.CurrentPageType = new NormeVoMatchBall(Application, false);
                        break;
                    }
                case NormeVoControlButton.GameLoto5x36:
                    {
                        Application.CurrentPageType = new NormeVoLoto5x36(Application, false);
                        break;
                    }
                case NormeVoControlButton.GameZodiac:
                    {
                        Application.CurrentPageType = new NormeVoZodiac(Application, false);
                        break;
                    }
                case NormeVoControlButton.GameRapido:
                    {
                        Application.CurrentPageType = new NormeVoRapido(Application, false);
                        break;
                    }
                case NormeVoControlButton.GameRapido2:
                    {
                        Application.CurrentPageType = new NormeVoRapido2(Application, false);
                        break;
                    }
                case NormeVoControlButton.GameLoto12x24:
                    {
                        Application.CurrentPageType = new NormeVoLoto12x24(Application, false);
                        break;
                    }
                case NormeVoControlButton.GameDuel:
                    {
                        Application.CurrentPageType = new NormeVoDuel(Application, false);
                        break;
                    }
                case NormeVoControlButton.GameTop3:
                    {
                        Application.CurrentPageType = new NormeVoTop3(Application, false);
                        break;
                    }
                case NormeVoControlButton.GameKeno:
                    {
                        Application.CurrentPageType = new NormeVoKeno(Application, false);
                        break;
                    }
                case NormeVoControlButton.GameHouse:
                    {
                        Application.CurrentPageType = new NormeVoHouse(Application, true,false);
                        break;
                    }
                case NormeVoControlButton.GameLoto6x36:
                    {
                        Application.CurrentPageType = new NormeVoLoto6x36(Application, true, false);
                        break;
                    }
                case NormeVoControlButton.GameGoldenShoe:
                    {
                        Application.CurrentPageType = new NormeVoGoldenShoe(Application, true, false);
                        break;
                    }
                case NormeVoControlButton.GameLoto7x49:
                    {
                        Application.CurrentPageType = new NormeVoLoto7x49(Application, false);
                        break;
                    }
                case NormeVoControlButton.Login:
                    {
                        // ResetTimer is called first. Then any earlier login worker is aborted, so
                        // only the latest press goes on to report through SetLoginResult.
                        ResetTimer();

                        if (LoginThread != null)
                        {
                            LoginThread.Abort();
                            LoginThread = null;
                        }
                        LoginThread = new Thread(() => Login());
                        LoginThread.Start();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Runs on LoginThread. When the player is already logged in, it sends nothing and reports
        /// an empty result. Otherwise it needs a phone number whose text is exactly 10 characters
        /// and a PIN of exactly 6 characters. For example, an 11-digit number fails locally: the
        /// player is logged out, no request is sent, and the invalid-input message is reported.
        /// </summary>
        private void Login()
        {
            // Stays empty on success or when already logged in. Each failure path below overwrites
            // it with a message.
            string loginResult = string.Empty;
            try
            {
                if (!Static.LotteryPlayer.LoggedIn)
                {
                    if (Static.LotteryPlayer.PhoneNumber.ToString().Length == 10 && Static.LotteryPlayer.PinCode.Length == 6)
                    {
                        using (NormeVoResponseParser parser = new NormeVoResponseParser(Application.WebService.SendNormeVoPlayerRequest(NormeVoPlayerRequest.Login, NormeVoRequestBuilder.LoginRequest(Static.LotteryPlayer.PhoneNumber, Static.LotteryPlayer.PinCode))))
                        {
                            // RESULT 0 means the login was accepted, and the returned BALANCE is
                            // stored through ChangeBalance. Any other code reports the response's
                            // MESSAGE text instead.
                            if (parser.GetInteger("RESULT") == 0)
                            {
                                Static.LotteryPlayer.ChangeBalance(parser.GetDecimal("BALANCE"));
                            }
                            else
                            {
                                loginResult = parser.GetString("MESSAGE");
                            }
                        }
                    }
                    else
                    {
                        loginResult = "Неверный телефон или пароль";
                        Static.LotteryPlayer.LogOut();
                    }
                }
            }
            catch
            {
                // Any exception, from the web call or from parsing, is reported as a connection
                // problem instead of escaping the worker thread.
                loginResult = "Проблема со связью";
            }
            // Called on the worker thread, not the UI thread, with an empty string on success.
            Page.SetLoginResult(loginResult);
        }

        /// <summary>
        /// Runs on BalanceThread. It sends a ChangeSum request for an amount of 0 and, when RESULT
        /// is 0, stores the returned BALANCE. Any other result or any exception leaves the local
        /// balance unchanged. DrawBalance then runs after the try, whichever path was taken.
        /// </summary>
        private void UpdateBalance()
        {
            try
            {
                if (Static.LotteryPlayer.LoggedIn)
                {
                    string request = NormeVoRequestBuilder.PlayerAddSummRequest(Static.LotteryPlayer.PhoneNumber, 0);

                    using (NormeVoResponseParser parser = new NormeVoResponseParser(Application.WebService.SendNormeVoPlayerRequest(NormeVoPlayerRequest.ChangeSum, request)))
                    {
                        if (parser.GetInteger("RESULT") == 0)
                        {
                            Static.LotteryPlayer.ChangeBalance(parser.GetDecimal("BALANCE"));
                        }
                    }
                }
            }
            catch
            {
            }
            Page.DrawBalance();
        }

        /// <summary>
        /// The time allowed on this page, handed to the base page type. The lottery pages here use
        /// 60, 180 or 300.
        /// </summary>
        public override int TimeOnPage
        {
            get { return 180; }
        }

        /// <summary>
        /// Stops this page's background work before another page takes over. The balance worker is
        /// aborted, the login and confirmation dialogs are closed if active, and the login worker
        /// is aborted. Both dialog references are set to null even when the dialogs were not
        /// active.
        /// </summary>
        public override void BeforeNavigateOnNextPage()
        {
            if (BalanceThread != null)
            {
                BalanceThread.Abort();
                BalanceThread = null;
            }

            if (Page.LoginDlg != null)
            {
                if (Page.LoginDlg.IsActive)
                {
                    Page.LoginDlg.Close();
                }
            }
            Page.LoginDlg = null;

            if (Page.ConfirmDlg != null)
            {
                if (Page.ConfirmDlg.IsActive)
                {
                    Page.ConfirmDlg.Close();
                }
            }
            Page.ConfirmDlg = null;

            if (LoginThread != null)
            {
                LoginThread.Abort();
                LoginThread = null;
            }
        }

        /// <summary>
        /// Clears Static.LotteryCurrentGame so that no previous game's data carries over, refreshes
        /// the balance display with false, and on first entry shows the confirmation dialog that
        /// BeforeNavigateOnNextPage later closes.
        /// </summary>
        public override void DownloadComplete()
        {
            // данные для игры очищаем
            Static.LotteryCurrentGame.Clear();

            Page.RefreshBalance(false);
            if (FirstRun)
            {
                Page.ShowConfirmation();
            }
        }

        /// <summary>
        /// Logs the player out, then either stays or leaves. When the application reports this as
        /// the main page and the draws were loaded, the same page is navigated to again with the
        /// login prompt text. Otherwise the music is stopped and the theme's index page is opened,
        /// as with the Exit button.
        /// </summary>
        public override void Handle()
        {

            Static.LotteryPlayer.LogOut();
            if (Application.NormeVoIsMainPage && Static.LotteryDraws.DrawsWasLoaded)
            {
                Static.LotteryPlayer.LogOut();
                Page.SetLoginResult("Вход в кабинет");
                Application.NavigationWnd.Navigate(Page);
            }
            else
            {
                if (Application.NormeVoBackgroundPlayer != null && Application.NormeVoBackgroundPlayer.MusicPlays)
                {
                    Application.NormeVoBackgroundPlayer.Stop();
                }

                if (Application.CurrentInterfaceTheme == ui.Shared.Structs.InterfaceTheme.Qiwi)
                {
                    Application.CurrentPageType = new Themes.RU.Qiwi.QiwiIndex(Application);
                }
                else
                {
                    Application.CurrentPageType = new Themes.RU.Regional.RegionalIndex(Application);
                }
            }
        }
    }
}
