/*
 * Sells one lottery ticket for the current game in the background, then routes the customer to a
 * result page. The constructor clears the game's pending draw tickets, shows a waiting page and
 * starts SendTicket on its own thread. SendTicket splits the prepaid money into its cash part and
 * the part taken from the account balance. It books the fiscal payments that match the outcome and
 * leaves that outcome in OperationResult, ErrHdr, ErrMsg and Checks. Pressing the page's control
 * button runs Handle, which reads those fields and opens NormeVoResult. The balance part arrives
 * through LotteryPlayer.BalanceDelta, which NormeVoPrepayment sets.
 */
#region using

using System;
using System.Collections.Generic;
using Network;
using ZenneTro.UI.Advert.NormeVo.Helpers;
using ZenneTro.UI.Base.Implementations;
using ui.advert.NormeVo;
using BellaTro.Enums;
using BellaTro;
using BellaTro.Helpers;
using BellaTro.RequestResponse;
using ui.advert.NormeVo.Helpers;
using System.Threading;
using hardware.Common.QRCode;
using hardware.Common.Printers.Formatting;

#endregion using

namespace ZenneTro.UI.Advert.NormeVo
{
    internal class NormeVoBuyTicket : BasePageType<ProcessOperation>
    {
        #region fields

        /// <summary>
        /// Result of the sell request. It stays null on every path that returns before the request,
        /// and the catch block resets it to null, so Handle falls back to the error text.
        /// </summary>
        private BuyTicketResult OperationResult { get; set; }
        private ZenneTro.UI.Advert.NormeVo.Helpers.LotteryMusicPlayer MusicPlayer { get; set; }
        /// <summary>
        /// Handle shows these when OperationResult is not a success. They start empty; SendTicket
        /// sets a generic error before it tries the sale and a specific one on each failure path.
        /// </summary>
        private string ErrHdr { get; set; }
        private string ErrMsg { get; set; }
        /// <summary>
        /// Fiscal checks from each AddPayment call that returned one. They go to the result page,
        /// which can display or email them.
        /// </summary>
        private List<LotteryFiscalCheck> Checks { get; set; }

        #endregion fields

        #region ctor

        public NormeVoBuyTicket(App app)
            : base(app)
        {
            ErrHdr = ErrMsg = string.Empty;
            Checks = new List<LotteryFiscalCheck>();
            MusicPlayer = new ZenneTro.UI.Advert.NormeVo.Helpers.LotteryMusicPlayer(app.SoundsIsOn);
            Page = new ProcessOperation("Обрабатываем Ваш платеж. Ожидайте.");
            // The control button is the only way forward from this page. It calls Handle, which
            // uses whatever SendTicket has left in the fields.
            Page.onControlButtonClick += cb =>
            {
                Handle();
            };
            // Empties the stored tickets of the chosen game's draw before the sale. Loto6x45 and
            // Keno have nothing to clear here, and a game not listed does nothing.
            switch (BellaTro.Static.LotteryCurrentGame.Game)
            {
                case NormeVoGame.RusLoto:
                    BellaTro.Static.LotteryDraws.RusLotoDraw.SetTickets(string.Empty);
                    break;
                case NormeVoGame.Bingo75:
                    BellaTro.Static.LotteryDraws.Bingo75Draw.SetTickets(string.Empty);
                    break;
                case NormeVoGame.GoldenShoe:
                    BellaTro.Static.LotteryDraws.GoldenShoeDraw.SetTickets(string.Empty);
                    break;
                case NormeVoGame.House:
                    BellaTro.Static.LotteryDraws.HouseDraw.SetTickets(string.Empty);
                    break;
                case NormeVoGame.Loto6x36:
                    BellaTro.Static.LotteryDraws.Loto6x36Draw.SetTickets(string.Empty);
                    break;
                case NormeVoGame.Loto6x45:
                    break;
                case NormeVoGame.Keno:
                    break;
            }

            // The sale runs off the UI thread so the waiting page is not blocked. The thread is
            // kept so BeforeNavigateOnNextPage can abort it.
            TicketThread = new Thread(() =>
            {
                SendTicket();
            });
            TicketThread.Start();
        }

        #endregion ctor

        #region Public Properties

        public Thread TicketThread { get; set; }
        #endregion Public Properties

        #region BasePageType overrides

        public override int TimeOnPage
        {
            get
            {
                return 300;
            }
        }

        /// <summary>
        /// Sets the player's ticket history to null, so a later NormeVoTickets page passes true to
        /// Page.SetTickets. It also drops the sale result and aborts the sale thread if that thread
        /// is still running.
        /// </summary>
        public override void BeforeNavigateOnNextPage()
        {
            BellaTro.Static.LotteryPlayer.SetTickets(null);
            OperationResult = null;
            if (TicketThread != null)
            {
                TicketThread.Abort();
                TicketThread = null;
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
            string Header = ErrHdr;
            string Message = ErrMsg;

            // On success the message is built from the ticket data; otherwise Header and Message
            // keep ErrHdr and ErrMsg. The draw time shows the date, time and the МСК suffix,
            // except for RusLoto, which shows only the date with a four-digit year.
            if (OperationResult != null && OperationResult.Success)
            {
                string drawDT = OperationResult.DrawTime.ToString("dd.MM.yy в HH:mm МСК");
                if (BellaTro.Static.LotteryCurrentGame.Game == NormeVoGame.RusLoto)
                    drawDT = OperationResult.DrawTime.ToString("dd.MM.yyyy");
                Header = "Поздравляем, Вы успешно оформили билет!";
                Message = string.Format(
                    "Тираж №{0} лотереи {1} состоится {2}. " + Environment.NewLine +
                    "Результат Вы можете узнать в личном кабинете втомата или на сайте www.normevo.ru." + Environment.NewLine +
                    "Обязательно сохраните билет, без него Вы не сможете получить выигрыш." + Environment.NewLine +
                    "            " + Environment.NewLine +
                    "Если по какой-то причине автомат не выдал Ваш билет, обязательно " + Environment.NewLine +
                    "запишите его номер {3} " + Environment.NewLine +
                    "и уникальный ключ {4}"
                    , OperationResult.DrawID, global::Helpers.EnumHelper.GetTypeDescription(BellaTro.Static.LotteryCurrentGame.Game),
                    drawDT, OperationResult.TicketNumber, OperationResult.TicketID);
            }

            // The final false makes the result page go back to the main page rather than the
            // cabinet.
            Application.CurrentPageType = new NormeVoResult(Application, Header, Message, Checks, false);
        }

        #endregion BasePageType overrides

        #region Private Members / Handling

        /// <summary>
        /// Reads the whole prepaid sum, the part of it taken from the player's balance and the
        /// cashless sum. It then clears both sources so this sale alone uses the money, and books
        /// payments according to which branch ends the sale.
        /// </summary>
        private void SendTicket()
        {
            decimal prepaidServerSum = Application.Prepayment.Amount;
            // Subtracts the balance deduction from the whole prepaid sum. For example, a
            // prepayment of 150 with BalanceDelta 100 gives prepaidMinusServerSum = 50.
            decimal prepaidMinusServerSum = prepaidServerSum - BellaTro.Static.LotteryPlayer.BalanceDelta; //Наличные копейки
            // Zeroed straight after reading, so only this sale uses the deduction.
            BellaTro.Static.LotteryPlayer.BalanceDelta = 0;
            decimal prepaidServerSumNoncash = Application.Prepayment.CashlessSum;
            // Cleared before the sale is tried; from here the amounts exist only in these locals.
            Application.Prepayment.Clear();
            OperationResult = null;
            ErrHdr = "Ошибка выполнения операции";
            ErrMsg = string.Format("Произошла непредвиденная ошибка при выполнении продажи билета",
                BellaTro.Static.LotteryCurrentGame.PhoneString);

            
            try
            {
                LotteryFiscalCheck check;
                // Not enough money for the ticket, so nothing is sold. Example: cost 100, prepaid
                // 80 and BalanceDelta 30 give prepaidMinusSum = 50 and prepaidSumPlayer = 30. A
                // 4050d payment carries the 50 plus the cashless sum, and a 4050r payment carries
                // the 30.
                if (prepaidServerSum < BellaTro.Static.LotteryCurrentGame.CombinationCost)
                {
                    decimal prepaidSumPlayer = prepaidServerSum - prepaidMinusServerSum;
                    decimal prepaidMinusSum = prepaidMinusServerSum;
                    // Zeroed once the sums are assigned to this branch's payments, so the catch
                    // block sees zero if a later step throws.
                    prepaidMinusServerSum = prepaidServerSum = 0;

                    new LotteryPayment(Application).AddPayment("4050d",
                        BellaTro.Static.LotteryCurrentGame.PhoneNumber.ToString(), prepaidMinusSum, prepaidMinusSum, prepaidServerSumNoncash, true, out check);
                    // A payment may return no check; only non-null checks are kept.
                    if (check != null) Checks.Add(check);
                    
                    new LotteryPayment(Application).AddPayment("4050r",
                        BellaTro.Static.LotteryCurrentGame.PhoneNumber.ToString(), prepaidSumPlayer, prepaidSumPlayer, 0, true, out check);
                    if (check != null) Checks.Add(check);

                    ErrHdr = "Ошибка выполнения операции";
                    ErrMsg = "Cумма недостаточна для покупки билета.";                    
                    // The next line depends on whose account got the money. If the player is not
                    // logged in, or is logged in with a different phone, it names the game's
                    // phone. If the phones match, it says "your" account.
                    if (!BellaTro.Static.LotteryPlayer.LoggedIn)
                    {
                        ErrMsg += Environment.NewLine + string.Format("Внесённые деньги были отправлены на баланс личного кабинета абонента {0}.",
                            BellaTro.Static.LotteryCurrentGame.PhoneString);
                        ErrMsg += Environment.NewLine + string.Format("Войти в личный кабинет Вы можете на главной странице приложения.",
                            BellaTro.Static.LotteryCurrentGame.PhoneString);
                    }
                    else if (BellaTro.Static.LotteryPlayer.PhoneNumber == BellaTro.Static.LotteryCurrentGame.PhoneNumber)
                    {
                        ErrMsg += Environment.NewLine + "Внесённые деньги были отправлены на баланс Вашего личного кабинета.";
                    }
                    else
                    {
                        ErrMsg += Environment.NewLine + string.Format("Внесённые деньги были отправлены на баланс личного кабинета абонента {0}.",
                            BellaTro.Static.LotteryCurrentGame.PhoneString);
                    }
                    ErrMsg += Environment.NewLine + "В ближайшее время средства поступят на счет.";
                    return;
                }

                // Books the same refund as the insufficient-sum branch when the connection test
                // fails before any request is sent. The message leaves out that branch's closing
                // line about when the funds arrive.
                if (!ConnectionWrapper.TestConnection)
                {
                    decimal prepaidSumPlayer = prepaidServerSum - prepaidMinusServerSum;
                    decimal prepaidMinusSum = prepaidMinusServerSum;
                    prepaidMinusServerSum = prepaidServerSum = 0;

                    new LotteryPayment(Application).AddPayment("4050d",
                        BellaTro.Static.LotteryCurrentGame.PhoneNumber.ToString(), prepaidMinusSum, prepaidMinusSum, prepaidServerSumNoncash, true, out check);
                    if (check != null) Checks.Add(check);

                    new LotteryPayment(Application).AddPayment("4050r",
                        BellaTro.Static.LotteryCurrentGame.PhoneNumber.ToString(), prepaidSumPlayer, prepaidSumPlayer, 0, true, out check);
                    if (check != null) Checks.Add(check);

                    ErrHdr = "Ошибка выполнения операции";
                    ErrMsg = "Пропала связь с сервером, билет куплен не был";
                    if (!BellaTro.Static.LotteryPlayer.LoggedIn)
                    {
                        ErrMsg += Environment.NewLine + string.Format("Внесённые деньги были отправлены на баланс личного кабинета абонента {0}.",
                            BellaTro.Static.LotteryCurrentGame.PhoneString);
                        ErrMsg += Environment.NewLine + string.Format("Войти в личный кабинет Вы можете на главной странице приложения.",
                            BellaTro.Static.LotteryCurrentGame.PhoneString);
                    }
                    else if (BellaTro.Static.LotteryPlayer.PhoneNumber == BellaTro.Static.LotteryCurrentGame.PhoneNumber)
                    {
                        ErrMsg += Environment.NewLine + "Внесённые деньги были отправлены на баланс Вашего личного кабинета.";
                    }
                    else
                    {
                        ErrMsg += Environment.NewLine + string.Format("Внесённые деньги были отправлены на баланс личного кабинета абонента {0}.",
                            BellaTro.Static.LotteryCurrentGame.PhoneString);
                    }
                    return;
                }
                
                // The request carries every choice stored in LotteryCurrentGame. The parser is
                // disposed once the result has been read.
                string Request = NormeVoRequestBuilder.BuyTicketRequest(BellaTro.Static.LotteryCurrentGame.Game,
                    BellaTro.Static.LotteryCurrentGame.Combination, BellaTro.Static.LotteryCurrentGame.CombinationCost,
                    BellaTro.Static.LotteryCurrentGame.PhoneNumber, BellaTro.Static.LotteryCurrentGame.DrawNumber,
                    BellaTro.Static.LotteryCurrentGame.DrawsCount, BellaTro.Static.LotteryCurrentGame.Multiplier,
                    BellaTro.Static.LotteryCurrentGame.StopSale, BellaTro.Static.LotteryCurrentGame.AutoBet);
                using (NormeVoResponseParser returnVal = new NormeVoResponseParser(Application.WebService.SendNormeVoRequest(Application.AuthData.TerminalId, NormeVoRequest.SellTicket, Request)))
                {
                    OperationResult = returnVal.GetTicketResult();
                    
                    // A missing result is handled like any other exception, in the catch block.
                    if (OperationResult == null) throw new Exception();
                    // A declined sale refunds the money exactly as the earlier branches do, with
                    // the same split into cash and balance parts.
                    if (!OperationResult.Success)
                    {
                        decimal prepaidSumPlayer = prepaidServerSum - prepaidMinusServerSum;
                        decimal prepaidMinusSum = prepaidMinusServerSum;
                        prepaidMinusServerSum = prepaidServerSum = 0;

                        new LotteryPayment(Application).AddPayment("4050d",
                            BellaTro.Static.LotteryCurrentGame.PhoneNumber.ToString(), prepaidMinusSum, prepaidMinusSum, prepaidServerSumNoncash, true, out check);
                        if (check != null) Checks.Add(check);

                        new LotteryPayment(Application).AddPayment("4050r",
                            BellaTro.Static.LotteryCurrentGame.PhoneNumber.ToString(), prepaidSumPlayer, prepaidSumPlayer, 0, true, out check);
                        if (check != null) Checks.Add(check);

                        ErrHdr = "Ошибка выполнения операции";
                        ErrMsg = "Данный билет не может быть продан по техническим причинам";
                        if (!BellaTro.Static.LotteryPlayer.LoggedIn)
                        {
                            ErrMsg += Environment.NewLine + string.Format("Внесённые деньги были отправлены на баланс личного кабинета абонента {0}.",
                                BellaTro.Static.LotteryCurrentGame.PhoneString);
                            ErrMsg += Environment.NewLine + string.Format("Войти в личный кабинет Вы можете на главной странице приложения.",
                                BellaTro.Static.LotteryCurrentGame.PhoneString);
                        }
                        else if (BellaTro.Static.LotteryPlayer.PhoneNumber == BellaTro.Static.LotteryCurrentGame.PhoneNumber)
                        {
                            ErrMsg += Environment.NewLine + "Внесённые деньги были отправлены на баланс Вашего личного кабинета.";
                        }
                        else
                        {
                            ErrMsg += Environment.NewLine + string.Format("Внесённые деньги были отправлены на баланс личного кабинета абонента {0}.",
                                BellaTro.Static.LotteryCurrentGame.PhoneString);
                        }
                    }
                    else
                    {
                        //Успешная покупка
                        decimal prepaidSumPlayer = prepaidMinusServerSum;
                        // Example: cost 100, prepaid 150, and 50 of it in cash. The 4050x payment
                        // books 50 plus the cashless sum, the 4050r payment books returnSumPlayer
                        // = 150 - 100 = 50, and the 4540b payment books the cost of 100.
                        decimal returnSumPlayer = prepaidServerSum - BellaTro.Static.LotteryCurrentGame.CombinationCost;
                        prepaidMinusServerSum = prepaidServerSum = 0;


                        //Играем звук
                        this.MusicPlayer.PlaySound(LotterySound.Complete);
                        //А затем ждем немного
                        Thread.Sleep(1200);

                        new LotteryPayment(Application).AddPayment("4050x",
                            BellaTro.Static.LotteryCurrentGame.PhoneNumber.ToString(), prepaidSumPlayer, prepaidSumPlayer, prepaidServerSumNoncash, true, out check);
                        if (check != null) Checks.Add(check);

                        new LotteryPayment(Application).AddPayment("4050r",
                            BellaTro.Static.LotteryCurrentGame.PhoneNumber.ToString(), returnSumPlayer, returnSumPlayer, 0, true, out check);
                        if (check != null) Checks.Add(check);

                        new LotteryPayment(Application).AddPayment("4540b",
                            BellaTro.Static.LotteryCurrentGame.PhoneNumber.ToString(), BellaTro.Static.LotteryCurrentGame.CombinationCost,
                            BellaTro.Static.LotteryCurrentGame.CombinationCost, 0, true, out check);
                        if (check != null) Checks.Add(check);

                        // Splits the server's check text into print fragments. Printing starts
                        // through BeginInvoke, so SendTicket does not wait for the printer, and
                        // the QR code is printed only when the server sent one.
                        List<PrintFragment> PrintText = PrintFragmentUtility.ParseText(OperationResult.CheckText);

                        //При наличии qr кода - выводим его
                        if (!string.IsNullOrEmpty(OperationResult.QrCode))
                        {
                            IQrData QrCode = QRCodePrintersFactory.GetQRData(OperationResult.QrCode, Application.PrinterSettings);
                            new Action<List<PrintFragment>, IQrData>(Application.PrintByFragments).BeginInvoke(PrintText, QrCode, null, null);
                        }
                        else
                        {
                            new Action<List<PrintFragment>>(Application.PrintByFragments).BeginInvoke(PrintText, null, null);
                        }                       
                    }
                }
            }
            catch
            {
                // Any exception lands here, including a missing result. OperationResult is cleared
                // so Handle shows this error. The payments use the same formulas as the success
                // branch: with prepaid 150, a cash part of 50 and cost 100, that is 50 under 4050x
                // and 50 under 4050r.
                decimal prepaidSumPlayer = prepaidMinusServerSum;
                decimal returnSumPlayer = prepaidServerSum - BellaTro.Static.LotteryCurrentGame.CombinationCost;
                OperationResult = null;

                LotteryFiscalCheck check;
                new LotteryPayment(Application).AddPayment("4050x",
                    BellaTro.Static.LotteryCurrentGame.PhoneNumber.ToString(), prepaidSumPlayer, prepaidSumPlayer, prepaidServerSumNoncash, true, out check);
                if (check != null) Checks.Add(check);

                new LotteryPayment(Application).AddPayment("4050r",
                    BellaTro.Static.LotteryCurrentGame.PhoneNumber.ToString(), returnSumPlayer, returnSumPlayer, 0, true, out check);
                if (check != null) Checks.Add(check);

                ErrHdr = "Ошибка выполнения операции";
                ErrMsg = "Произошла непредвиденная ошибка при попытке покупки билета.";
                ErrMsg += Environment.NewLine + string.Format("Пожалуйста проверьте наличие билета в личном кабинете абонента {0}.",
                    BellaTro.Static.LotteryCurrentGame.PhoneString);
                ErrMsg += Environment.NewLine + string.Format("При отсутствии билета свяжитесь с технической поддержкой автомата для возврата внесенных средств.",
                    BellaTro.Static.LotteryCurrentGame.PhoneString);
            }
            finally
            {
                // Runs on every path, including the early returns, so the waiting page is told to
                // stop waiting however SendTicket ends.
                Page.StopWait();
            }
        }
        #endregion Private Members / Handling
    }
}
