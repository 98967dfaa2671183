/*
 * Shows a header and a message and, on any button press, moves to the page chosen by the nextPage
 * argument. Handle does the routing. Main opens a fresh NormeVoMain. Cabinet opens the cabinet
 * only for a logged-in player and otherwise the main page. RusLoto reopens the game with
 * loadTickets true, so new tickets are reserved. Any other value logs out, stops the background
 * music and leaves the lottery for the theme's index page.
 */
using System.Windows;
using ZenneTro.UI.Base.Implementations;
using BellaTro;
using BellaTro.Enums;

using Static = BellaTro.Static;

namespace ZenneTro.UI.Advert.NormeVo
{
    internal class NormeVoMessage : BasePageType<ui.advert.NormeVo.Message>
    {
        /// <summary>
        /// Where Handle goes next; defaults to NormeVoPage.Main.
        /// </summary>
        private NormeVoPage _nextPage;
        private string _message;

        public NormeVoMessage(App app, string header, string message = "", NormeVoPage nextPage = NormeVoPage.Main)
            : base(app)
        {
            _message = message;
            Page = new ui.advert.NormeVo.Message(header, message);
            Page.onControlButtonClick += Page_onControlButtonClick;
            _nextPage = nextPage;
        }

        public override void Inicialize()
        {
        }

        public override void BeforeNavigateOnNextPage()
        {
        }

        public override void DownloadComplete()
        {
        }

        /// <summary>
        /// Every button on the message page, whichever it is, leads to Handle.
        /// </summary>
        private void Page_onControlButtonClick(NormeVoControlButton cb)
        {
            Handle();
        }

        public override int TimeOnPage
        {
            // 60, shorter than the 180 or 300 used by the other lottery pages here.
            get { return 60; }
        }

        public override void Handle()
        {
            switch (_nextPage)
            {
                case NormeVoPage.Main: Application.CurrentPageType = new NormeVoMain(Application); break;
                case NormeVoPage.Cabinet:
                    // A player who is no longer logged in is sent to the main page instead of the
                    // cabinet.
                    if (Static.LotteryPlayer.LoggedIn)
                    {
                        Application.CurrentPageType = new NormeVoCabinet(Application);
                    }
                    else
                    {
                        Application.CurrentPageType = new NormeVoMain(Application);
                    }
                    break;
                case NormeVoPage.RusLoto: Application.CurrentPageType = new NormeVoRusLoto(Application, true, false); break;
                default:
                    {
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
            }
        }

        public bool MayBeRefresh
        {
            get { return true; }
        }
    }
}
