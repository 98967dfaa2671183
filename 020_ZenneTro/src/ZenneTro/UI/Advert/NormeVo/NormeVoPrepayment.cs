/*
 * Runs a financial check before the customer enters money and, for a logged-in player, reserves
 * part of the account balance for the ticket. The constructor shows a waiting page and runs
 * Prepare on a separate thread. Prepare blocks payment on a fatal status, unavailable printing or
 * no connection. Otherwise it refreshes the balance and deducts up to the combination cost,
 * storing the amount in LotteryPlayer.BalanceDelta for NormeVoBuyTicket. The control button then
 * opens NormeVoEnterSum, or a "not accepting payments" message if the check failed.
 */
#region using

using System;
using System.Threading;
using Core.Control.Statuses;
using Network;
using ZenneTro.UI.Advert.NormeVo.Helpers;
using ZenneTro.UI.Base.Implementations;
using BellaTro;
using BellaTro.Enums;
using BellaTro.RequestResponse;
using ui.advert.NormeVo;

#endregion using

namespace ZenneTro.UI.Advert.NormeVo
{
    internal class NormeVoPrepayment : BasePageType<ProcessOperation>
    {
        #region Properties
        /// <summary>
        /// Set to false only when the status, printing or connection check fails. A failure in the
        /// balance steps leaves it true, so the customer can still pay in cash.
        /// </summary>
        private bool AllowPayment { get; set; }
        #endregion Properties

        #region ctor

        public NormeVoPrepayment(App app) : base(app)
        {
            AllowPayment = true;
            Page = new ProcessOperation("Выполняется финансовая проверка...");
            Page.onControlButtonClick += new Action<NormeVoControlButton>(Page_onControlButtonClick);
            PrepThread = new Thread(() =>
            {
                Prepare();
            });
            PrepThread.Start();
        }

        #endregion ctor

        #region Public Properties

        public Thread PrepThread { get; set; }
        #endregion Public Properties

        #region BasePage Overrides

        public override int TimeOnPage
        {
            get
            {
                return 300;
            }
        }

        /// <summary>
        /// Aborts Prepare if the customer leaves before it finishes.
        /// </summary>
        public override void BeforeNavigateOnNextPage()
        {
            if (PrepThread != null)
            {
                PrepThread.Abort();
                PrepThread = null;
            }
        }

        public override void DownloadComplete()
        {
        }

        /// <summary>
        /// Основной обработчик
        /// </summary>
        public override void Handle()
        {
            // Used only when payment is not allowed; shows a message page that leads back to the
            // main page.
            string Message = "Aвтомат временно не принимает платежи";
            string Details = "Попробуйте повторить операцию позже";
            Application.CurrentPageType = new NormeVoMessage(Application, Message, Details, NormeVoPage.Main);
        }

        #endregion BasePageType < ProcessOperation > Overrides

        #region Private Members / Handling

        private void Prepare()
        {
            try
            {
                if (StatusWrapper.HasFatalStatus || !Application.PrintingIsAvailable || !ConnectionWrapper.TestConnection)
                {
                    AllowPayment = false;
                    // Throwing lands in the catch block, which also zeroes BalanceDelta, so no
                    // balance is counted.
                    throw new Exception();
                }
                if (BellaTro.Static.LotteryPlayer.LoggedIn)
                {
                    // Zeroed first so a failure before the deduction leaves no stale amount. The
                    // request with a sum of 0 only refreshes the stored balance from BALANCE when
                    // RESULT is 0.
                    BellaTro.Static.LotteryPlayer.BalanceDelta = 0;
                    string Request = NormeVoRequestBuilder.PlayerAddSummRequest(BellaTro.Static.LotteryPlayer.PhoneNumber, 0);
                    using (NormeVoResponseParser returnVal = new NormeVoResponseParser(Application.WebService.SendNormeVoPlayerRequest(NormeVoPlayerRequest.ChangeSum, Request)))
                    {
                        if (returnVal.GetInteger("RESULT") == 0)
                        {
                            BellaTro.Static.LotteryPlayer.ChangeBalance(returnVal.GetDecimal("BALANCE"));
                        }
                    }
                    if (BellaTro.Static.LotteryPlayer.Balance == 0)
                    {
                        throw new Exception("Нечего списывать");
                    }
                    // Deducts the full cost when the balance covers it, otherwise only the whole
                    // part of the balance. For example, cost 100 and balance 73.40 give
                    // BalanceDelta = 73.
                    if (BellaTro.Static.LotteryCurrentGame.CombinationCost <= BellaTro.Static.LotteryPlayer.Balance)
                    {
                        BellaTro.Static.LotteryPlayer.BalanceDelta = BellaTro.Static.LotteryCurrentGame.CombinationCost;
                    }
                    else
                    {
                        BellaTro.Static.LotteryPlayer.BalanceDelta = Math.Floor(BellaTro.Static.LotteryPlayer.Balance);
                    }
                    // Sends the deduction as a negative change. A non-zero RESULT throws, and the
                    // catch resets BalanceDelta to 0, so NormeVoBuyTicket takes nothing from the
                    // balance.
                    Request = NormeVoRequestBuilder.PlayerAddSummRequest(BellaTro.Static.LotteryPlayer.PhoneNumber, BellaTro.Static.LotteryPlayer.BalanceDelta * -1);
                    using (NormeVoResponseParser returnVal = new NormeVoResponseParser(Application.WebService.SendNormeVoPlayerRequest(NormeVoPlayerRequest.ChangeSum, Request)))
                    {
                        if (returnVal.GetInteger("RESULT") == 0)
                        {
                            BellaTro.Static.LotteryPlayer.ChangeBalance(returnVal.GetDecimal("BALANCE"));
                        }
                        else
                        {
                            throw new Exception("Не удалось списать средства");
                        }
                    }
                }
            }
            catch
            {
                BellaTro.Static.LotteryPlayer.BalanceDelta = 0;
            }
            // Outside the try, so it runs after success and after a caught failure alike.
            Page.StopWait();
        }

        private void Page_onControlButtonClick(NormeVoControlButton obj)
        {
            if (AllowPayment)
                Application.CurrentPageType = new NormeVoEnterSum(Application);
            else
                Handle();
        }

        #endregion Private Members / Handling

    }
}
