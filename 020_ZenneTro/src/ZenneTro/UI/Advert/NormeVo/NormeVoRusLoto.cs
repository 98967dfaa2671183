/*
 * Shows the RusLoto ticket choice and loads its tickets on a worker thread. The constructor starts
 * PrepareTickets at once, which reserves tickets through Application.WebService into
 * Static.LotteryDraws.RusLotoDraw and then ends the page's wait state. Refresh repeats this with a
 * forced reservation. BeforeNavigateOnNextPage aborts the worker and copies the chosen
 * combination, cost, draw, draw count and multiplier into Static.LotteryCurrentGame, where
 * NormeVoPhone reads the game back. Next goes on to the phone page unless the terminal cannot take
 * payments.
 */
using System.Threading;
using ZenneTro.UI.Advert.NormeVo.Helpers;
using ZenneTro.UI.Base.Implementations;
using Core.Control.Statuses;
using BellaTro;
using BellaTro.Enums;
using BellaTro.RequestResponse;

using Static = BellaTro.Static;

namespace ZenneTro.UI.Advert.NormeVo
{
    internal class NormeVoRusLoto : BasePageType<ui.advert.NormeVo.RusLoto>
    {
        /// <summary>
        /// Refresh aborts the current ticket worker before starting a new one, and
        /// BeforeNavigateOnNextPage aborts it too.
        /// </summary>
        public Thread TicketsThread { get; set; }


        /// <summary>
        /// Для проигрывания звуков.
        /// </summary>
        private LotteryMusicPlayer MusicPlayer { get; set; }

        /// <summary>
        /// loadTickets forces a new reservation; randomize is passed only to the page.
        /// </summary>
        public NormeVoRusLoto(App app, bool loadTickets = true, bool randomize = false)
            : base(app)
        {
            MusicPlayer = new LotteryMusicPlayer(app.SoundsIsOn);

            Page = new ui.advert.NormeVo.RusLoto(randomize);
            Page.onControlButtonClick += Page_onControlButtonClick;

            TicketsThread = new Thread(() => PrepareTickets(loadTickets));
            TicketsThread.Start();
        }

        public override void BeforeNavigateOnNextPage()
        {
            if (TicketsThread != null)
            {
                TicketsThread.Abort();
                TicketsThread = null;
            }

            // Game is set to RusLoto so that NormeVoPhone.Handle can rebuild this page. StopSale
            // comes from the draw; the other values come from the page's current selection.
            Static.LotteryCurrentGame.Game = NormeVoGame.RusLoto;
            Static.LotteryCurrentGame.Combination = Page.Combination;
            Static.LotteryCurrentGame.CombinationCost = Page.CombinationCost;
            Static.LotteryCurrentGame.DrawNumber = Page.DrawNumber;
            Static.LotteryCurrentGame.StopSale = Static.LotteryDraws.RusLotoDraw.SaleStop;
            Static.LotteryCurrentGame.DrawsCount = Page.DrawsCount;
            Static.LotteryCurrentGame.Multiplier = Page.Multiplier;
        }

        public override void DownloadComplete()
        {
        }

        /// <summary>
        /// With force true, a reservation is always requested. Otherwise one is made only when the
        /// draw has no ticket list or its count is not 4. For example, returning with 4 cached
        /// tickets and force false sends nothing, while 3 cached tickets trigger a new reservation.
        /// A failure stores string.Empty through SetTickets, and StopWait follows either way.
        /// </summary>
        private void PrepareTickets(bool force)
        {
            try
            {
                if (force || Static.LotteryDraws.RusLotoDraw.Tickets == null || Static.LotteryDraws.RusLotoDraw.Tickets.Count != 4)
                {
                    string dn = Application.WebService.SendNormeVoRequest(Application.AuthData.TerminalId, NormeVoRequest.ReserveTicket, NormeVoRequestBuilder.ReserveTicketRequest(NormeVoGame.RusLoto));
                    Static.LotteryDraws.RusLotoDraw.SetTickets(dn);
                }
            }
            catch
            {
                Static.LotteryDraws.RusLotoDraw.SetTickets(string.Empty);
            }
            Page.StopWait();
        }
        private void Page_onControlButtonClick(NormeVoControlButton obj)
        {
            switch (obj)
            {
                case NormeVoControlButton.Refresh:
                    {
                        if (TicketsThread != null)
                        {
                            TicketsThread.Abort();
                            TicketsThread = null;
                        }
                        TicketsThread = new Thread(() => PrepareTickets(true));
                        TicketsThread.Start();
                        break;
                    }
                case NormeVoControlButton.Back:
                    {
                        Handle();
                        break;
                    }
                case NormeVoControlButton.PlaySound:
                    {
                        MusicPlayer.PlaySound(Page.Sound);
                        break;
                    }
                case NormeVoControlButton.Next:
                    {
                        // A fatal status or unavailable printing opens a message page that leads
                        // back to Main, instead of starting payment.
                        if (StatusWrapper.HasFatalStatus || !Application.PrintingIsAvailable)
                        {
                            Application.CurrentPageType = new NormeVoMessage(Application, "Aвтомат временно не принимает платежи", "Попробуйте повторить операцию позже", NormeVoPage.Main);
                        }
                        else
                        {
                            Application.CurrentPageType = new NormeVoPhone(Application);
                        }
                        break;
                    }
                case NormeVoControlButton.Message:
                    {
                        // Page.Message carries the text the page wants shown; the message page
                        // then returns to Main.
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
            // 300, the longest allowance of these lottery pages.
            get { return 300; }
        }

        /// <summary>
        /// Back and a timeout both open a new main page; only a timeout also logs the player out.
        /// </summary>
        public override void Handle()
        {
            if (TimedOut)
            {
                Static.LotteryPlayer.LogOut();
            }
            Application.CurrentPageType = new NormeVoMain(Application);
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
