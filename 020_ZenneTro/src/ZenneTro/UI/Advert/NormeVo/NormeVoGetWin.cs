/*
 * Asks the server to pay out a winning ticket and shows the result. The constructor starts GetWin
 * on its own thread right away, while the page shows a wait message. GetWin sends the request,
 * checks the parsed result and records a payment for the win. It leaves the header and message
 * texts, OperationResult and any fiscal checks in fields, then stops the page's wait state. A
 * control button click calls Handle, which reads those fields and opens the result page.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;


using Helpers;
using Helpers.Tracing;


using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.RequestResponse;

using ui.advert.NormeVo.Helpers;

using ZenneTro.UI.Advert.NormeVo.Helpers;
using ZenneTro.UI.Base.Implementations;

namespace ZenneTro.UI.Advert.NormeVo
{
    class NormeVoGetWin : BasePageType<ui.advert.NormeVo.ProcessOperation>
    {
        private Thread WinThread { get; set; }
        private FinanceResult OperationResult { get; set; }
        private string ErrMsg { get; set; }
        private string ErrHdr { get; set; }
        /// <summary>
        /// Fiscal checks from the win payment are collected here and passed to the result page.
        /// </summary>
        private List<LotteryFiscalCheck> Checks { get; set; }

        public NormeVoGetWin(App app, WinHelper win) : base(app) 
        {
            Checks = new List<LotteryFiscalCheck>();
            // Both texts start empty. GetWin replaces them with failure wording, and Handle uses
            // them unless the result is a success.
            ErrHdr = ErrMsg = string.Empty;
            Page = new ui.advert.NormeVo.ProcessOperation("Обрабатываем Ваш запрос. Ожидайте.");
            Page.onControlButtonClick += new Action<NormeVoControlButton>(Page_onControlButtonClick);
            // Clears the player's tickets before the win request runs.
            BellaTro.Static.LotteryPlayer.SetTickets(null);
            WinThread = new Thread(new ThreadStart(() => GetWin(win)));
            WinThread.Start();
        }

        public override int TimeOnPage
        {
          // The same 300 limit as the other lottery pages.
          get { return 300; }
        }

        public override void BeforeNavigateOnNextPage()
        {
            // Nulling the result and aborting the worker means a late finish can't leave a result
            // behind once the page is left.
            OperationResult = null;
            if (WinThread != null)
            {
                WinThread.Abort();
                WinThread = null;
            }
        }

        public override void DownloadComplete()
        {
        }

        public override void Handle()
        {
            // Handle shows the failure texts by default. It replaces them only when a successful
            // result exists, which formats the sum with no decimal places.
            var msgHdr = ErrHdr;
            var msgBdy = ErrMsg;
            if ((OperationResult != null) && (OperationResult.Success))
            {
                msgHdr = "Операция завершилась успешно";
                msgBdy = string.Format("На баланс вашего кабинета зачислен выигрыш {0:N0} Р", OperationResult.Sum);
            }
            Application.CurrentPageType = new NormeVoResult(Application, msgHdr, msgBdy, Checks, true);
        }

        private void GetWin(WinHelper win)
        {
            try
            {
                // The failure texts are set before anything that can throw, so every error path
                // shows at least these.
                ErrHdr = "Операция завершилась неудачно";
                ErrMsg = "Выигрыш по билету получен не был.";
                OperationResult = null;
                var sendRequest = NormeVoRequestBuilder.GetWinRequest(win.PhoneNumber, win.TicketID, win.PinCode, win.Sum);
                var response = string.Empty;
                try
                {
                    response = Application.WebService.SendNormeVoRequest(Application.AuthData.TerminalId, NormeVoRequest.PayWin, sendRequest);
                }
                catch { response = string.Empty; }
                if (string.IsNullOrEmpty(response))
                {
                    ErrHdr = "Отсутствует связь с сервером.";
                    ErrMsg = "Во время выполнения запроса пропала связь с сервером. \r\nПосле восстановления связи проверьте Ваш выигрыш в личном кабинете. \r\nЕсли сумма не была зачислена свяжитесь с технической поддержкой автомата.";
                    // The connectivity texts set just above stay in place, because the catch block
                    // doesn't touch ErrHdr or ErrMsg.
                    throw new Exception("Ответ не был получен");
                }
                using (var parser = new NormeVoResponseParser(response))
                {
                    OperationResult = parser.GetWinResult();
                    if (OperationResult == null)
                    {
                        throw new Exception("Не удалось распарсить ответ");
                    }
                    else if (!OperationResult.Success)
                    {
                        throw new Exception("Запрос выигрыша вернул ошибку");
                    }
                    else if (OperationResult.Sum <= decimal.Zero)
                    {
                        throw new Exception("Неверная сумма выигрыша");
                    }
                    LotteryFiscalCheck check;
                    var payment = new LotteryPayment(Application);
                    // The win is recorded as a payment with the returned sum. If this throws, the
                    // catch keeps the successful OperationResult because the success and
                    // positive-sum checks still hold.
                    payment.AddPayment("4050c", BellaTro.Static.LotteryPlayer.PhoneNumber.ToString(), OperationResult.Sum, OperationResult.Sum, 0, true, out check);
                    if (check != null)
                    {
                        Checks.Add(check);
                    }
                }
            }
            catch
            {
                // A missing, failed or non-positive result becomes an explicit failure with zero
                // sum, so Handle never shows a half-valid result.
                if ((OperationResult == null) || (!OperationResult.Success) || (OperationResult.Sum <= decimal.Zero))
                {
                    OperationResult = new FinanceResult() { Success = false, Sum = decimal.Zero };
                }
            }
            // Stopping the wait runs after both success and failure, so the player can go on in
            // either case.
            Page.StopWait();
        }

        void Page_onControlButtonClick(BellaTro.Enums.NormeVoControlButton obj)
        {
            Handle();
        }
    }
}
