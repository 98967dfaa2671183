/*
 * Shows the offer page and plays its reading prompt once, on construction. Any button press goes
 * to Handle, which returns to NormeVoPhone. When TimedOut is set, Handle instead logs the player
 * out and opens the lottery main page.
 */
using ZenneTro.UI.Advert.NormeVo.Helpers;
using ZenneTro.UI.Base.Implementations;
using BellaTro;
using BellaTro.Enums;

using Static = BellaTro.Static;

namespace ZenneTro.UI.Advert.NormeVo
{
    internal class NormeVoOffer : BasePageType<ui.advert.NormeVo.Offer>
    {
        /// <summary>
        /// Для проигрывания звуков.
        /// </summary>
        private LotteryMusicPlayer MusicPlayer { get; set; }

        public NormeVoOffer(App app)
            : base(app)
        {
            MusicPlayer = new LotteryMusicPlayer(app.SoundsIsOn);

            Page = new ui.advert.NormeVo.Offer();
            Page.onControlButtonClick += Page_onControlButtonClick;

            MusicPlayer.PlaySound(ui.advert.NormeVo.Helpers.LotterySound.ReadOffer);
        }

        private void Page_onControlButtonClick(NormeVoControlButton obj)
        {
            Handle();
        }

        public override void BeforeNavigateOnNextPage()
        {
        }

        public override void DownloadComplete()
        {
        }

        public override int TimeOnPage
        {
            // The same allowance as the phone page this page returns to.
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
                Application.CurrentPageType = new NormeVoPhone(Application);
            }
        }
    }
}
