/*
 * Drives the Keno game page. The constructor builds the Keno view, routes its control buttons to
 * navigation or sound, and either plays a prompt to pick a combination or defers to a random fill
 * in DownloadComplete. Next goes to the phone page unless a fatal status is set or printing is
 * unavailable. When leaving forward, the page's choice is written to the static
 * LotteryCurrentGame, with any multiplier above 1 folded into the combination text rather than
 * kept as a separate number.
 */
namespace ZenneTro.UI.Advert.NormeVo
{
    using ui.advert.NormeVo;
    using ui.advert.NormeVo.Helpers;
    using BellaTro;
    using BellaTro.Draws;
    using BellaTro.Enums;
    using BellaTro.RequestResponse;
    using ZenneTro.UI.Advert.NormeVo.Helpers;
    using ZenneTro.UI.Base.Implementations;
    using Core.Control.Statuses;

    /// <summary>
    /// Implementation of "NormeVoKeno" page.
    /// </summary>
    internal class NormeVoKeno : BasePageType<Keno>
    {
        /// <summary>
        /// Chosen at construction. It selects between the spoken prompt now and
        /// RandomizeCombination in DownloadComplete.
        /// </summary>
        private bool Randomize { get; set; }

        private LotteryMusicPlayer MusicPlayer { get; set; }

        /// <summary>
        /// Initializes a new instance of NormeVoKeno class.
        /// </summary>
        /// <param name="app">The app instance.</param>
        /// <param name="randomize">Should combination be randomized.</param>
        public NormeVoKeno(App app, bool randomize = false)
            : base(app)
        {
            this.MusicPlayer = new LotteryMusicPlayer(app.SoundsIsOn);

            Randomize = randomize;

            Page = new Keno();

            Page.onControlButtonClick += new System.Action<NormeVoControlButton>(this.Page_onControlButtonClick);

            // A randomized entry gets no prompt, because its combination is filled later in
            // DownloadComplete.
            if (!Randomize)
            {
                this.MusicPlayer.PlaySound(LotterySound.SelectCombination);
            }
        }
        
        private void Page_onControlButtonClick(NormeVoControlButton obj)
        {
            switch (obj)
            {
                case NormeVoControlButton.Back:
                    // Back skips the logout check that Handle makes on time-out and goes straight
                    // to the main page.
                    Application.CurrentPageType = new NormeVoMain(Application, false);
                    break;

                case NormeVoControlButton.PlaySound:
                    this.MusicPlayer.PlaySound(this.Page.Sound);
                    break;

                case NormeVoControlButton.Next:

                    // A fatal status or unavailable printing leads to the fixed two-line message
                    // page instead of the phone page.
                    if (StatusWrapper.HasFatalStatus || !Application.PrintingIsAvailable)
                    {
                        string message = "Aвтомат временно не принимает платежи";
                        string message2 = "Попробуйте повторить операцию позже";

                        Application.CurrentPageType = new NormeVoMessage(Application, message, message2, NormeVoPage.RusLotoSpecial);
                    }
                    else
                    {
                        Application.CurrentPageType = new NormeVoPhone(Application);
                    }

                    break;
            }
        }

        public override void Inicialize()
        {
        }

        public override void BeforeNavigateOnNextPage()
        {
            // The dialog is closed only while active, but the reference is cleared either way.
            if (this.Page.InfoDlg != null && this.Page.InfoDlg.IsActive)
            {
                this.Page.InfoDlg.Close();
            }

            this.Page.InfoDlg = null;

            BellaTro.Static.LotteryCurrentGame.Game = NormeVoGame.Keno;
            BellaTro.Static.LotteryCurrentGame.Combination = this.Page.Combination;
            // A multiplier above 1 travels inside the combination string. Example: combination C
            // with multiplier 3 is stored as C followed by "x3". A multiplier of 1 adds nothing.
            if (this.Page.Multiplier > 1)
            {
                BellaTro.Static.LotteryCurrentGame.Combination += "x" + this.Page.Multiplier.ToString();
            }
            BellaTro.Static.LotteryCurrentGame.CombinationCost = this.Page.CombinationCost;
            BellaTro.Static.LotteryCurrentGame.DrawNumber = this.Page.DrawNumber;
            BellaTro.Static.LotteryCurrentGame.StopSale = BellaTro.Static.LotteryDraws.KenoDraw.SaleStop;
            BellaTro.Static.LotteryCurrentGame.DrawsCount = this.Page.DrawsCount;
            // Set to 1 in every case, since any multiplier above 1 is already carried in the
            // combination text.
            BellaTro.Static.LotteryCurrentGame.Multiplier = 1;
        }

        public override void DownloadComplete()
        {
            if (Randomize)
            {
                Page.RandomizeCombination();
            }
        }

        public override int TimeOnPage
        {
            get { return 300; }
        }

        public override void Handle()
        {
            // Only a timed-out visit logs the player out. Both paths then open the main page.
            if (TimedOut)
            {
                BellaTro.Static.LotteryPlayer.LogOut();
            }

            Application.CurrentPageType = new NormeVoMain(Application, false);
        }

        public override bool MayBeRefresh
        {
            get { return true; }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
