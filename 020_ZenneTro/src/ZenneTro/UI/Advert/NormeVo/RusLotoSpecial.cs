/*
 * Drives the special-draw page for the RusLoto game, whose tickets are reserved through the web
 * service on a background thread started in the constructor. PrepareTickets sends the reserve
 * request only when forced, or when RusLotoDraw has no ticket list or one that does not hold
 * exactly four entries. It stores the response, or an empty string if anything throws, then ends
 * the page's wait state. Refresh aborts and restarts the loader with forcing on.
 * BeforeNavigateOnNextPage stops the loader, copies the selection into LotteryCurrentGame and
 * marks the game as a special draw.
 */
namespace ZenneTro.UI.Advert.NormeVo
{
    using System.Threading;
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
    /// Implementation of "NormeVoRusLotoSpecial" page.
    /// </summary>
    internal class NormeVoRusLotoSpecial : BasePageType<RusLotoSpecial>
    {
        /// <summary>
        /// The running ticket loader, or null after it has been stopped. Each Refresh replaces it.
        /// </summary>
        public Thread TicketsThread { get; set; }

        private LotteryMusicPlayer MusicPlayer { get; set; }

        /// <summary>
        /// Initializes a new instance of NormeVoRusLotoSpecial class.
        /// </summary>
        /// <param name="app">The app instance.</param>
        /// <param name="randomize">Should combination be randomized.</param>
        public NormeVoRusLotoSpecial(App app, bool loadTickets = true, bool randomize = false)
            : base(app)
        {
            this.MusicPlayer = new LotteryMusicPlayer(app.SoundsIsOn);

            // The randomize flag is handed to the view. This type keeps no copy, and its
            // DownloadComplete is empty.
            this.Page = new RusLotoSpecial(randomize);

            this.Page.onControlButtonClick += new System.Action<NormeVoControlButton>(this.Page_onControlButtonClick);

            // loadTickets defaults to true, forcing a fresh reservation. False lets a cached list
            // of exactly four tickets be reused.
            this.TicketsThread = new Thread(() =>
            {
                this.PrepareTickets(loadTickets);
            });
            this.TicketsThread.Start();
        }
        
        public override void BeforeNavigateOnNextPage()
        {
            if (this.TicketsThread != null)
            {
                // Stops any reservation still running before the selection is handed on, so no
                // loader outlives the user's move forward.
                this.TicketsThread.Abort();
                this.TicketsThread = null;
            }

            // The game is recorded as RusLoto, with the sale stop taken from the shared RusLoto
            // draw.
            BellaTro.Static.LotteryCurrentGame.Game = NormeVoGame.RusLoto;
            BellaTro.Static.LotteryCurrentGame.Combination = this.Page.Combination;
            BellaTro.Static.LotteryCurrentGame.CombinationCost = this.Page.CombinationCost;
            BellaTro.Static.LotteryCurrentGame.DrawNumber = this.Page.DrawNumber;
            BellaTro.Static.LotteryCurrentGame.StopSale = BellaTro.Static.LotteryDraws.RusLotoDraw.SaleStop;
            BellaTro.Static.LotteryCurrentGame.DrawsCount = this.Page.DrawsCount;
            BellaTro.Static.LotteryCurrentGame.Multiplier = this.Page.Multiplier;
            // Of the pages in this document, only this one sets SpecialDraw. The others leave
            // whatever value it already holds.
            BellaTro.Static.LotteryCurrentGame.SpecialDraw = true;
        }

        public override void DownloadComplete()
        {

        }

        private void PrepareTickets(bool force)
        {
            try
            {
                // Example: with force false and four cached tickets, nothing is sent. A null list,
                // or a count of two, sends a new request.
                if (force || BellaTro.Static.LotteryDraws.RusLotoDraw.Tickets == null || BellaTro.Static.LotteryDraws.RusLotoDraw.Tickets.Count != 4)
                {
                    var response = Application.WebService.SendNormeVoRequest(
                        Application.AuthData.TerminalId,
                        NormeVoRequest.ReserveTicket,
                        NormeVoRequestBuilder.ReserveTicketRequest(NormeVoGame.RusLoto));

                    BellaTro.Static.LotteryDraws.RusLotoDraw.SetTickets(response);
                }
            }
            catch
            {
                BellaTro.Static.LotteryDraws.RusLotoDraw.SetTickets(string.Empty);
            }

            // Runs after the fetch, skip and failure paths alike, so the view stops waiting in
            // each of them.
            Page.StopWait();
        }
        
        private void Page_onControlButtonClick(NormeVoControlButton obj)
        {
            switch (obj)
            {
                case NormeVoControlButton.Refresh:

                    // The earlier loader is aborted before a forced one starts, so the two do not
                    // both write tickets.
                    if (this.TicketsThread != null)
                    {
                        this.TicketsThread.Abort();
                        this.TicketsThread = null;
                    }

                    this.TicketsThread = new Thread(() =>
                    {
                        this.PrepareTickets(true);
                    });

                    this.TicketsThread.Start();

                    break;

                case NormeVoControlButton.Back:
                    // Back shares Handle, so a timed-out visit is logged out before the main page
                    // opens.
                    Handle();
                    break;

                case NormeVoControlButton.PlaySound:
                    this.MusicPlayer.PlaySound(this.Page.Sound);
                    break;

                case NormeVoControlButton.Next:

                    // A fatal status or unavailable printing shows the fixed two-line message page
                    // instead of the phone page.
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

                case NormeVoControlButton.Message:
                    // Shows the error text held by the page, under a fixed heading.
                    Application.CurrentPageType = new NormeVoMessage(Application, "Произошла ошибка", Page.Message, NormeVoPage.RusLotoSpecial);
                    break;
            }
        }

        public override void Inicialize()
        {
        }

        public override int TimeOnPage
        {
            get { return 300; }
        }

        public override void Handle()
        {
            // Only a time-out logs the player out. Every path returns to the main page.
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
