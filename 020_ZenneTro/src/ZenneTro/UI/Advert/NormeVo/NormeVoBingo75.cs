/*
 * Drives the Bingo75 lottery page. On construction it starts a background thread that reserves
 * tickets through the web service, stores them on the shared Bingo75 draw and then ends the page's
 * wait state. Page button clicks are routed to refresh, back, sound, next and message actions.
 * Before moving to the next page, the ticket thread is aborted. The page's combination, cost, draw
 * number, draw count and multiplier are then copied into the static current-game record.
 */
using Helpers.Tracing;
using ui.advert.NormeVo;
using ZenneTro.UI.Advert.NormeVo.Helpers;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Implementations;
using BellaTro.Draws;
using BellaTro.Enums;
using BellaTro.RequestResponse;
using System;
using System.Threading;
using Core.Control.Statuses;
using Helpers;

namespace ZenneTro.UI.Advert.NormeVo
{
    class NormeVoBingo75 : BasePageType<Bingo75>
    {
        /// <summary>
        /// Thread running PrepareTickets. Refresh aborts it before starting a replacement, and
        /// BeforeNavigateOnNextPage aborts it and clears the reference.
        /// </summary>
        public Thread TicketsThread { get; set; }

        LotteryMusicPlayer MusicPlayer { get; set; }

        /// <summary>
        /// loadTickets becomes the force flag of PrepareTickets, so false lets a cached set of
        /// exactly four tickets be reused; randomize only reaches the page.
        /// </summary>
        public NormeVoBingo75(App app, bool loadTickets = true, bool randomize = false)
            : base(app)
        {
            MusicPlayer = new LotteryMusicPlayer(app.SoundsIsOn);
            Page = new Bingo75(randomize);
            Page.onControlButtonClick += new Action<NormeVoControlButton>(Page_onControlButtonClick);
            TicketsThread = new Thread(() =>
             {
                 PrepareTickets(loadTickets);
             });
            TicketsThread.Start();
        }

        /// <summary>
        /// The reservation is aborted first so it cannot replace the draw's tickets or call
        /// StopWait after the page is left. StopSale is taken from the draw, not from the page.
        /// </summary>
        public override void BeforeNavigateOnNextPage()
        {
            if (TicketsThread != null)
            {
                TicketsThread.Abort();
                TicketsThread = null;
            }
            BellaTro.Static.LotteryCurrentGame.Game = NormeVoGame.Bingo75;
            BellaTro.Static.LotteryCurrentGame.Combination = Page.Combination;
            BellaTro.Static.LotteryCurrentGame.CombinationCost = Page.CombinationCost;
            BellaTro.Static.LotteryCurrentGame.DrawNumber = Page.DrawNumber;
            BellaTro.Static.LotteryCurrentGame.StopSale = BellaTro.Static.LotteryDraws.Bingo75Draw.SaleStop;
            BellaTro.Static.LotteryCurrentGame.DrawsCount = Page.DrawsCount;
            BellaTro.Static.LotteryCurrentGame.Multiplier = Page.Multiplier;
        }

        public override void DownloadComplete()
        {
        }

        private void PrepareTickets(bool force)
        {
            try
            {
                // Reserves only when forced, when no tickets are cached or when the cached set
                // doesn't hold exactly 4. For example, a cached set of 3 triggers a new request
                // even with force false.
                if (force || BellaTro.Static.LotteryDraws.Bingo75Draw.Tickets == null || BellaTro.Static.LotteryDraws.Bingo75Draw.Tickets.Count != 4)
                {
                    var resp = Application.WebService.SendNormeVoRequest(Application.AuthData.TerminalId,
                        NormeVoRequest.ReserveTicket, NormeVoRequestBuilder.ReserveTicketRequest(NormeVoGame.Bingo75));
                    BellaTro.Static.LotteryDraws.Bingo75Draw.SetTickets(resp);
                }
            }
            catch
            {
                // Any failure, including in the request itself, still calls SetTickets with an
                // empty response, so the draw is updated either way.
                BellaTro.Static.LotteryDraws.Bingo75Draw.SetTickets(string.Empty);
            }
            // Reached after both success and failure, so the page leaves its wait state in both
            // cases.
            Page.StopWait();
        }

        private void Page_onControlButtonClick(NormeVoControlButton obj)
        {
            switch (obj)
            {
                case NormeVoControlButton.Refresh:
                    {
                        // The running reservation is aborted so that two threads don't both set
                        // the draw's tickets. The replacement always forces a new request.
                        if (TicketsThread != null)
                        {
                            TicketsThread.Abort();
                            TicketsThread = null;
                        }
                        TicketsThread = new Thread(() =>
                        {
                            PrepareTickets(true);
                        });
                        TicketsThread.Start();
                        break;
                    }
                case NormeVoControlButton.Back:
                    Handle();
                    break;
                case NormeVoControlButton.PlaySound:
                    {
                        MusicPlayer.PlaySound(Page.Sound);
                        break;
                    }                  
                case NormeVoControlButton.Next:
                    {
                        // A fatal terminal status or unavailable printing sends the customer to a
                        // message page that returns to Main, instead of continuing to phone entry.
                        if (StatusWrapper.HasFatalStatus || !Application.PrintingIsAvailable)
                        {
                            string t = "Aвтомат временно не принимает платежи";
                            string m = "Попробуйте повторить операцию позже";
                            Application.CurrentPageType = new NormeVoMessage(Application, t, m, NormeVoPage.Main);
                        }
                        else
                        {
                            Application.CurrentPageType = new NormeVoPhone(Application);
                        }
                        break;
                    }
                case NormeVoControlButton.Message:
                    {
                        // Shows the page's own error text under a fixed heading, returning to
                        // Main.
                        Application.CurrentPageType = new NormeVoMessage(Application, "Произошла ошибка", Page.Message, NormeVoPage.Main);
                        break;
                    }
            }
        }

        public override void Inicialize()
        {
        }

        public override int TimeOnPage
        {
            get
            {
                return 300;
            }
        }

        /// <summary>
        /// Back also ends here. Only when TimedOut is set is the lottery player logged out before
        /// the main page opens.
        /// </summary>
        public override void Handle()
        {
            if (TimedOut)
            {
                BellaTro.Static.LotteryPlayer.LogOut();
            }
            Application.CurrentPageType = new NormeVoMain(Application, false);
        }

        public override bool MayBeRefresh
        {
            get
            {
                return true;
            }
        }

        public override void Dispose()
        {                        
            base.Dispose();
        }
    }
}
