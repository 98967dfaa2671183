/*
 * Shows a logged-in player's ticket history in the cabinet and handles the actions offered on it.
 * The Refresh button starts a thread that loads the history into LotteryPlayer and then updates
 * the page. Other buttons open a ticket on the server, show a message, go to prize payout or
 * return to the cabinet. TicketsThread is kept so a new refresh, or leaving the page, can abort a
 * load that is still running.
 */
#region using

using System;
using ZenneTro.UI.Base.Implementations;
using ui.advert.NormeVo;
using BellaTro.Enums;
using BellaTro.RequestResponse;
using BellaTro;
using System.Threading;

#endregion using

namespace ZenneTro.UI.Advert.NormeVo
{
    internal class NormeVoTickets : BasePageType<Tickets>
    {
        private Thread TicketsThread { get; set; }

        public NormeVoTickets(App app) : base(app)
        { 
            Page = new Tickets();
            Page.onControlButtonClick += new Action<NormeVoControlButton>(Page_onControlButtonClick);
            // Passes true when no history is loaded yet, as happens after NormeVoBuyTicket cleared
            // it.
            Page.SetTickets(BellaTro.Static.LotteryPlayer.TicketsHistory == null);
        }

        public override void Inicialize()
        {
        }

        /// <summary>
        /// Asks the server for a zero change to the balance, which only refreshes the stored
        /// balance when RESULT is 0. Any error is swallowed and the old balance stays.
        /// </summary>
        private void UpdateBalance()
        {
            try
            {
                if (BellaTro.Static.LotteryPlayer.LoggedIn)
                {
                    string Request = NormeVoRequestBuilder.PlayerAddSummRequest(BellaTro.Static.LotteryPlayer.PhoneNumber, 0);
                    using (NormeVoResponseParser returnVal = new NormeVoResponseParser(Application.WebService.SendNormeVoPlayerRequest(NormeVoPlayerRequest.ChangeSum, Request)))
                    {
                        if (returnVal.GetInteger("RESULT") == 0)
                        {
                            BellaTro.Static.LotteryPlayer.ChangeBalance(returnVal.GetDecimal("BALANCE"));
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        public override void DownloadComplete()
        {
        }

        public override int TimeOnPage
        {
            get
            {
                return 300;
            }
        }

        private void Page_onControlButtonClick(NormeVoControlButton cb)
        {
            switch (cb)
            {
                case NormeVoControlButton.Back: Handle(); break;
                case NormeVoControlButton.OpenTicket:
                    // Sent on a new thread without waiting; the response is not read.
                    new Thread(() => { Application.WebService.SendNormeVoPlayerRequest(NormeVoPlayerRequest.OpenTicket, NormeVoRequestBuilder.OpenTicketRequest(Page.OpenID)); }).Start();
                    break;
                case NormeVoControlButton.Refresh: 
                    // Any load still running is aborted first, so only one load thread is kept.
                    if (TicketsThread != null) { TicketsThread.Abort(); TicketsThread = null; }
                    TicketsThread = new Thread(() => { Tickets(); });
                    TicketsThread.Start();
                    break;
                case NormeVoControlButton.Message:
                    Application.CurrentPageType = new NormeVoMessage(Application, "Операция невозможна", Page.Message, NormeVoPage.Cabinet);
                    break;
                case NormeVoControlButton.GetWin:
                    // Nothing happens without win data on the page. Payout also needs printing,
                    // because its fiscal check must be printed; otherwise a message sends the
                    // customer back to the cabinet.
                    if (Page.WinHlpr != null)
                    {
                        if (!Application.PrintingIsAvailable)
                        {
                            string Message = "Печать чеков в данный момент не доступна.";
                            string Details = "Получить выигрыш без печати фикального чека невозможно" + Environment.NewLine +  
                                "Попробуйте повторить операцию позже.";
                            Application.CurrentPageType = new NormeVoMessage(Application, Message, Details, NormeVoPage.Cabinet);
                            break;
                        }

                        Application.CurrentPageType = new NormeVoGetWin(Application, Page.WinHlpr);
                    }
                    break;
                case NormeVoControlButton.PlaySound: break;
            }
        }

        #region Private Members

        /// <summary>
        /// On failure the previous history stays. Page.SetTickets(false) runs after the try either
        /// way, so the page is updated whether or not the load worked.
        /// </summary>
        private void Tickets()
        {
            try
            {
                if (BellaTro.Static.LotteryPlayer.LoggedIn)
                {
                    string token = NormeVoRequestBuilder.PlayerTicketsRequest(BellaTro.Static.LotteryPlayer.PhoneNumber);
                    using (NormeVoResponseParser returnVal = new NormeVoResponseParser(Application.WebService.SendNormeVoPlayerRequest(NormeVoPlayerRequest.TicketsHistory, token)))
                    {
                        BellaTro.Static.LotteryPlayer.SetTickets(returnVal.GetHistory());
                    }
                }
            }
            catch (Exception) { }
            Page.SetTickets(false);
        }

        public override void BeforeNavigateOnNextPage()
        {
            // Stops any running load and closes the PIN dialog if it is still open, so neither
            // outlives the page.
            if (TicketsThread != null) { TicketsThread.Abort(); TicketsThread = null; }
            if (Page.PinDlg != null && Page.PinDlg.IsActive) Page.PinDlg.Close();
            Page.PinDlg = null;
        }

        public override void Handle()
        {
            // A timeout logs the player out and goes to the main page; otherwise the customer goes
            // back to the cabinet.
            if (TimedOut)
            {
                BellaTro.Static.LotteryPlayer.LogOut();
                Application.CurrentPageType = new NormeVoMain(Application, false);
            }
            else
                Application.CurrentPageType = new NormeVoCabinet(Application);
        }

        #endregion Private Members
    }
}
