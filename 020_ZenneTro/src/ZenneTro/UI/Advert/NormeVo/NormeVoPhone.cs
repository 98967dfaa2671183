/*
 * Collects the player's phone number before payment. The Next button copies Page.PhoneNumber into
 * Static.LotteryCurrentGame and, as text, into Application.Prepayment.Requisites, then opens
 * NormeVoPrepayment. Back goes through Handle, which uses Static.LotteryCurrentGame.Game, set by
 * the game page before it was left, to rebuild that game page. A timeout logs out and opens the
 * main page instead.
 */
using ZenneTro.UI.Advert.NormeVo.Helpers;
using ZenneTro.UI.Base.Implementations;
using BellaTro;
using BellaTro.Enums;

using Static = BellaTro.Static;

namespace ZenneTro.UI.Advert.NormeVo
{
    internal class NormeVoPhone : BasePageType<ui.advert.NormeVo.Phone>
    {
        /// <summary>
        /// Для проигрывания звуков.
        /// </summary>
        private LotteryMusicPlayer MusicPlayer { get; set; }

        public NormeVoPhone(App app)
            : base(app)
        {
            MusicPlayer = new LotteryMusicPlayer(app.SoundsIsOn);

            Page = new ui.advert.NormeVo.Phone();
            Page.onControlButtonClick += Page_onControlButtonClick;
            // The spoken prompt to enter a phone number is skipped for a logged-in player.
            if (!Static.LotteryPlayer.LoggedIn)
            {
                MusicPlayer.PlaySound(ui.advert.NormeVo.Helpers.LotterySound.EnterPhonenumber);
            }
        }

        public override void BeforeNavigateOnNextPage()
        {
            // The typed number is copied into the current game here as well as in the Next
            // handler.
            Static.LotteryCurrentGame.PhoneNumber = Page.PhoneNumber;
        }

        public override void DownloadComplete()
        {
        }

        public override int TimeOnPage
        {
            get { return 180; }
        }

        public override void Handle()
        {
            if (TimedOut)
            {
                Static.LotteryPlayer.LogOut();
                Application.CurrentPageType = new NormeVoMain(Application);
            }
            else
            {
                // Game pages are rebuilt with false arguments. For RusLoto this means loadTickets
                // false, so the cached tickets are kept while there are still four of them, and
                // randomize false.
                switch (Static.LotteryCurrentGame.Game)
                {
                    case NormeVoGame.RusLoto:
                        {
                            // SpecialDraw chooses the special-draw RusLoto page over the regular
                            // one.
                            if (Static.LotteryCurrentGame.SpecialDraw)
                            {
                                Application.CurrentPageType = new NormeVoRusLotoSpecial(Application, false, false);
                            }
                            else
                            {
                                Application.CurrentPageType = new NormeVoRusLoto(Application, false, false);
                            }
                            break;
                        }
                case NormeVoGame.Loto4x20: { Application.CurrentPageType = new NormeVoLoto4x20(Application, false); break; }
                case NormeVoGame.Joker: { Application.CurrentPageType = new NormeVoJoker(Application, false); break; }
                case NormeVoGame.Bingo75: { Application.CurrentPageType = new NormeVoBingo75(Application, false, false); break; }
                case NormeVoGame.Loto6x45: { Application.CurrentPageType = new NormeVoLoto6x45(Application, false); break; }
                case NormeVoGame.MatchBall: { Application.CurrentPageType = new NormeVoMatchBall(Application, false); break; }
                case NormeVoGame.Loto5x36: { Application.CurrentPageType = new NormeVoLoto5x36(Application, false); break; }
                case NormeVoGame.Zodiac: { Application.CurrentPageType = new NormeVoZodiac(Application, false); break; }
                case NormeVoGame.Rapido: { Application.CurrentPageType = new NormeVoRapido(Application, false); break; }
                case NormeVoGame.Rapido2: { Application.CurrentPageType = new NormeVoRapido2(Application, false); break; }
                case NormeVoGame.Loto12x24: { Application.CurrentPageType = new NormeVoLoto12x24(Application, false); break; }
                case NormeVoGame.Duel: { Application.CurrentPageType = new NormeVoDuel(Application, false); break; }
                case NormeVoGame.Top3: { Application.CurrentPageType = new NormeVoTop3(Application, false); break; }
                case NormeVoGame.Keno: { Application.CurrentPageType = new NormeVoKeno(Application, false); break; }
                case NormeVoGame.House: { Application.CurrentPageType = new NormeVoHouse(Application, false, false); break; }
                case NormeVoGame.Loto6x36: { Application.CurrentPageType = new NormeVoLoto6x36(Application, false, false); break; }
                case NormeVoGame.GoldenShoe: { Application.CurrentPageType = new NormeVoGoldenShoe(Application, false, false); break; }
                case NormeVoGame.Loto7x49: { Application.CurrentPageType = new NormeVoLoto7x49(Application, false); break; }
                // Any other game value falls back to the main page.
                default: { Application.CurrentPageType = new NormeVoMain(Application); break; }
                }
            }
        }

        private void Page_onControlButtonClick(NormeVoControlButton cb)
        {
            // Buttons not listed are ignored.
            switch (cb)
            {
                case NormeVoControlButton.Back:
                    {
                        Handle();
                        break;
                    }
                case NormeVoControlButton.Next:
                    {
                        Static.LotteryCurrentGame.PhoneNumber = Page.PhoneNumber;
                        // Requisites holds the phone number as text.
                        Application.Prepayment.Requisites = Static.LotteryCurrentGame.PhoneNumber.ToString();
                        Application.CurrentPageType = new NormeVoPrepayment(Application);
                        break;
                    }
                case NormeVoControlButton.Offer:
                    {
                        // The offer page's Handle comes back to a new NormeVoPhone unless it timed
                        // out.
                        Application.CurrentPageType = new NormeVoOffer(Application);
                        break;
                    }
                case NormeVoControlButton.PlaySound:
                    {
                        MusicPlayer.PlaySound(Page.Sound);
                        break;
                    }
            }
        }
    }
}
