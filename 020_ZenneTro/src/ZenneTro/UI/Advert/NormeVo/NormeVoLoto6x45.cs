/*
 * Drives the Loto6x45 lottery screen. It builds the Loto6x45 page, subscribes to its button event,
 * and plays the combination-selection sound unless a random combination was requested. The
 * randomize request is kept in Randomize and applied later in DownloadComplete by asking the page
 * to randomize. Clicks lead to the main page, replay the page's sound, or run Next, which shows
 * either an unavailability message or the phone page. BeforeNavigateOnNextPage copies the page's
 * combination, cost, draw data and multiplier into the static LotteryCurrentGame.
 */
using ZenneTro.UI.Advert.NormeVo.Helpers;
using BellaTro.Enums;
using ui.advert.NormeVo;
using ui.advert.NormeVo.Helpers;

namespace ZenneTro.UI.Advert.NormeVo
{
    /// <summary>
    /// Страница Loto6x45.
    /// </summary>
    internal class NormeVoLoto6x45 : Base.Implementations.BasePageType<Loto6x45>
    {
        /// <summary>
        /// Музыка.
        /// </summary>
        private LotteryMusicPlayer MusicPlayer { get; set; }

        /// <summary>
        /// От рнд комбинации.
        /// </summary>
        private bool Randomize { get; set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="app"> Ссылка на приложение. </param>
        public NormeVoLoto6x45(App app, bool randomize = false)
            :
                base(app)
        {
            // The player receives the sound setting as a bool read once at construction.
            MusicPlayer = new LotteryMusicPlayer(app.SoundsIsOn);
            // Kept for DownloadComplete, which does the actual randomizing once the page is ready.
            Randomize = randomize;
            Page = new Loto6x45();
            ((Loto6x45)Page).onControlButtonClick += Page_onControlButtonClick;
            // The selection prompt plays only for a manual choice; with randomize true the screen
            // opens silently.
            if (!Randomize)
            {
                MusicPlayer.PlaySound(LotterySound.SelectCombination);
            }
        }

        /// <summary>
        /// Событие от кнопок страницы.
        /// </summary>
        /// <param name="obj"></param>
        private void Page_onControlButtonClick(NormeVoControlButton obj)
        {
            switch (obj)
            {
                case NormeVoControlButton.Back:
                    // Back leaves directly for the main page, skipping the timeout logout that
                    // Handle performs.
                    Application.CurrentPageType = new NormeVoMain(Application);
                    break;
                case NormeVoControlButton.PlaySound:
                    // Replays whichever sound the page currently exposes in Sound.
                    MusicPlayer.PlaySound(Page.Sound);
                    break;
                case NormeVoControlButton.Next:
                    // Sales are refused when a fatal device status is set or printing is
                    // unavailable. The message page leads back to the main page.
                    if (Core.Control.Statuses.StatusWrapper.HasFatalStatus || !Application.PrintingIsAvailable)
                    {
                        const string message = "Aвтомат временно не принимает платежи";
                        const string noticeText = "Попробуйте повторить операцию позже";
                        Application.CurrentPageType = new NormeVoMessage(Application, message, noticeText, NormeVoPage.Main);
                    }
                    else
                    {
                        // With the device able to sell and print, the flow continues to the phone
                        // page.
                        Application.CurrentPageType = new NormeVoPhone(Application);
                    }
                    break;
            }

        }

        /// <summary>
        /// Иницализация страницы перед использованием.
        /// </summary>
        public override void Inicialize()
        {

        }

        /// <summary>
        /// Подготавливает Лото. 
        /// </summary>
        public override void BeforeNavigateOnNextPage()
        {
            // Values are read from the page at navigation time. StopSale is the only one taken
            // from the shared Loto6x45Draw instead.
            BellaTro.Static.LotteryCurrentGame.Game = NormeVoGame.Loto6x45;
            BellaTro.Static.LotteryCurrentGame.Combination = Page.Combination;
            BellaTro.Static.LotteryCurrentGame.CombinationCost = Page.CombinationCost;
            BellaTro.Static.LotteryCurrentGame.DrawNumber = Page.DrawNumber;
            BellaTro.Static.LotteryCurrentGame.StopSale = BellaTro.Static.LotteryDraws.Loto6x45Draw.SaleStop;
            BellaTro.Static.LotteryCurrentGame.DrawsCount = Page.DrawsCount;
            BellaTro.Static.LotteryCurrentGame.Multiplier = Page.Multiplier;
        }

        /// <summary>
        /// Перехват события подготовки страницы, если это требуется, как в данном случае.
        /// </summary>
        public override void DownloadComplete()
        {
            // Randomizes only when requested at construction; otherwise the user's combination
            // stays untouched.
            if (Randomize)
            {
                Page.RandomizeCombination();
            }
        }

        public override int TimeOnPage
        {
            get
            {
                // 300, written as 5 * 60.
                return 5 * 60;
            }
        }

        public override void Handle()
        {
            // A timed-out session logs the lottery player out before the main page is shown;
            // otherwise the login is kept.
            if (TimedOut)
            {
                BellaTro.Static.LotteryPlayer.LogOut();
            }
            Application.CurrentPageType = new NormeVoMain(Application);
        }

        /// <summary>
        /// Переходит ли страница в главную при обновлении
        /// </summary>
        public override bool MayBeRefresh
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Исполняем действия по обнулению памяти объекта.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
