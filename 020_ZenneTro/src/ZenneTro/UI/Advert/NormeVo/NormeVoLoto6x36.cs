/*
 * Drives the Loto6x36 lottery screen. It builds the Loto6x36 page, subscribes to its button event
 * and reserves tickets on a background thread. The reserved tickets go into the shared
 * Loto6x36Draw, after which Page.StopWait is called. Clicks arrive in Page_onControlButtonClick:
 * Refresh replaces the ticket thread with a forced reload, Next picks between an unavailability
 * message and the phone page, and Back and timeouts go through Handle. BeforeNavigateOnNextPage
 * stops the ticket thread and then copies the chosen combination, cost, draw data and multiplier
 * into the static LotteryCurrentGame.
 */
using System;
using System.Threading;
using ZenneTro.UI.Advert.NormeVo.Helpers;
using BellaTro.Draws;
using BellaTro.Enums;
using BellaTro.RequestResponse;
using ui.advert.NormeVo;

namespace ZenneTro.UI.Advert.NormeVo
{
    /// <summary>
    /// Страница Loto6x36.
    /// </summary>
    internal class NormeVoLoto6x36 : Base.Implementations.BasePageType<Loto6x36>
    {
        /// <summary>
        /// Музыка.
        /// </summary>
        private LotteryMusicPlayer MusicPlayer { get; set; }

        /// <summary>
        /// Поток подготовки билетов.
        /// </summary>
        public Thread TicketsThread { get; set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="app"> Ссылка на приложение. </param>
        public NormeVoLoto6x36(App app, bool loadTickets = true, bool randomize = false)
            :
                base(app)
        {
            // The player gets the sound setting as a bool value read once here, so it does not
            // follow later changes to SoundsIsOn.
            MusicPlayer = new LotteryMusicPlayer(app.SoundsIsOn);
            // Unlike the other game screens, the randomize flag goes straight to the page
            // constructor. No selection sound is played on open, and DownloadComplete is left
            // empty.
            Page = new Loto6x36(randomize);
            ((Loto6x36)Page).onControlButtonClick += Page_onControlButtonClick;
            // loadTickets becomes PrepareTickets' force flag. True always requests fresh tickets;
            // false reuses a cached set only if it holds exactly four.
            TicketsThread = new Thread(() => PrepareTickets(loadTickets));
            TicketsThread.Start();
        }

        /// <summary>
        /// Подготавливает текущую игру. 
        /// </summary>
        public override void BeforeNavigateOnNextPage()
        {
            // The ticket thread is aborted and dropped before the game state is copied, so a
            // reservation still running is interrupted rather than left to finish after
            // navigation.
            if (TicketsThread != null)
            {
                TicketsThread.Abort();
                TicketsThread = null;
            }
            // Every value except StopSale is read from the page at this moment. StopSale comes
            // from the shared Loto6x36Draw object.
            BellaTro.Static.LotteryCurrentGame.Game = NormeVoGame.Loto6x36;
            BellaTro.Static.LotteryCurrentGame.Combination = Page.Combination;
            BellaTro.Static.LotteryCurrentGame.CombinationCost = Page.CombinationCost;
            BellaTro.Static.LotteryCurrentGame.DrawNumber = Page.DrawNumber;
            BellaTro.Static.LotteryCurrentGame.StopSale = BellaTro.Static.LotteryDraws.Loto6x36Draw.SaleStop;
            BellaTro.Static.LotteryCurrentGame.DrawsCount = Page.DrawsCount;
            BellaTro.Static.LotteryCurrentGame.Multiplier = Page.Multiplier;
        }

        /// <summary>
        /// Перехват события подготовки страницы, если это требуется, как в данном случае.
        /// </summary>
        public override void DownloadComplete() { }

        /// <summary>
        /// Подготовить тиражи.
        /// </summary>
        private void PrepareTickets(bool force)
        {
            // An exception from the request or from SetTickets is caught and turned into an empty
            // ticket string, and execution then continues to StopWait below.
            try
            {
                // Reload only when forced or when the cache is unusable. For example, force false
                // with 4 tickets skips the request, while null tickets or a count of 3 or 5 sends
                // one.
                if (force || BellaTro.Static.LotteryDraws.Loto6x36Draw.Tickets == null
                    || BellaTro.Static.LotteryDraws.Loto6x36Draw.Tickets.Count != 4)
                {
                    // A ReserveTicket request built for Loto6x36 is sent under this terminal's id.
                    // The raw response string is handed to SetTickets as is.
                    string tickets = Application.WebService.SendNormeVoRequest(Application.AuthData.TerminalId,
                                                               NormeVoRequest.ReserveTicket,
                                                               NormeVoRequestBuilder
                                                                   .ReserveTicketRequest(
                                                                       NormeVoGame.
                                                                           Loto6x36));
                    BellaTro.Static.LotteryDraws.Loto6x36Draw.SetTickets(tickets);
                }
            }
            catch
            {
                BellaTro.Static.LotteryDraws.Loto6x36Draw.SetTickets(String.Empty);
            }
            // StopWait is reached after a successful reload, after a caught failure, and when no
            // request was needed at all.
            Page.StopWait();
        }

        /// <summary>
        /// Событие от кнопок страницы.
        /// </summary>
        /// <param name="obj"></param>
        private void Page_onControlButtonClick(NormeVoControlButton obj)
        {
            switch (obj)
            {
                case NormeVoControlButton.Refresh:
                    // Any running reservation is aborted first, so TicketsThread holds only the
                    // newest thread. A forced reload then starts regardless of the cached ticket
                    // count.
                    if (TicketsThread != null)
                    {
                        TicketsThread.Abort();
                        TicketsThread = null;
                    }
                    TicketsThread = new Thread(() => PrepareTickets(true));
                    TicketsThread.Start();

                    break;
                case NormeVoControlButton.Back:
                    // Back goes through Handle, so a timed-out session is logged out here too. The
                    // other game screens send Back straight to the main page.
                    Handle();
                    break;
                case NormeVoControlButton.PlaySound:
                    MusicPlayer.PlaySound(Page.Sound);
                    break;
                case NormeVoControlButton.Next:
                    // Sales are refused when any fatal device status is set or printing is
                    // unavailable. The message page then leads back to the main page.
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
                case NormeVoControlButton.Message:
                    // Shows the page's own Message text under a fixed heading, returning to the
                    // main page.
                    Application.CurrentPageType = new NormeVoMessage(Application, "Произошла ошибка", Page.Message, NormeVoPage.Main);
                    break;
            }
        }

        /// <summary>
        /// Иницализация страницы перед использованием.
        /// </summary>
        public override void Inicialize()
        {

        }

        public override int TimeOnPage
        {
            get
            {
                // 300, written as 5 * 60, the same value every game screen here returns.
                return 5 * 60;
            }
        }

        public override void Handle()
        {
            // Only a page that ended by timeout logs the lottery player out; a normal Back keeps
            // the login before the main page is shown.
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
