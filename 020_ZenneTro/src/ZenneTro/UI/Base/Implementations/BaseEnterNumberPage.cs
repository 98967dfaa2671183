/*
 * Abstract page controllers for the payment flow; each one creates its page of type T and drives
 * it. The number-entry base reacts to a completed number in one of two ways. It either normalises
 * the number and resolves the mobile operator through portability and DEF code lookups, or it
 * auto-fills requisites, writing the result into Application.Prepayment. The validation,
 * fiscal-server and payment-processing bases share one pattern: DownloadComplete starts Validation
 * on a pool thread, which calls a service with a timeout. The outcome is posted to the UI
 * dispatcher only if BeforeNavigateOnNextPage has not set IsClosed in the meantime.
 */
using Core.Cellular.DEF;
using Core.Cellular.Helpers;
using Core.Cellular.MNP;
using Core.Finances.Payments;
using GUIModel.Helpers;
using GUIModel.Logic;
using GUIModel.Model;
using Helpers;
using Helpers.Converters;
using Helpers.Tracing;
using System;
using System.Collections.Generic;
using System.Threading;
using ui.Shared.PageInterfaces;
using ui.Shared.Texts;

namespace ZenneTro.UI.Base.Implementations
{
    /// <summary>
    /// Base for pages where the customer types a number for the provider held in
    /// Application.Prepayment. The entered value is handed on through Prepayment.Requisites.
    /// </summary>
    abstract class BaseEnterNumberPage<T> : BasePageType<T> where T : System.Windows.Controls.Page, IEnterNumberPage, new()
    {
        protected ProviderElement Provider { get; set; }

        protected bool IsCellularPage
        {
            get;
            set;
        }

        protected bool IsAnyCellularPage
        {
            get;
            set;
        }

        protected BaseEnterNumberPage(App app)
            : base(app)
        {
            Page = new T();
            ((IEnterNumberPage)Page).OnPhoneIsFilled += new Action<string>(Page_onPhoneEntered);
            // Read from the prepayment and dereferenced on the next lines, so the prepayment must
            // already carry a provider when the page is built.
            Provider = Application.Prepayment.Provider;
            IsCellularPage = ProviderHelper.IsCellular(Provider.Provider);
            // True only for a cellular provider whose id is "mbl". For such pages, Cellular picks
            // the operator from the number without asking, instead of offering to change the
            // current one.
            IsAnyCellularPage = IsCellularPage && Provider.Provider.ProviderId == "mbl";
        }

        /// <summary>
        /// A sound plays only when sounds are on and the provider has a sound name. Enlarged input
        /// buttons are applied even when there is no provider.
        /// </summary>
        public override void Inicialize()
        {
            base.Inicialize();
            if (Provider != null)
            {
                Page.SetProvider(Provider);
                // Prefills requisites already stored in the prepayment, which
                // BeforeNavigateOnNextPage writes when leaving.
                if (!string.IsNullOrEmpty(Application.Prepayment.Requisites))
                {
                    Page.Number = Application.Prepayment.Requisites;
                }
                if (Application.SoundsIsOn)
                {
                    string s = ProviderHelper.GetSoundName(Provider.Provider);
                    if (!string.IsNullOrEmpty(s))
                    {
                        Player.PlaySound(s);
                    }
                }
            }
            if (Application.OtherSettings.IncreasedInputButtons)
            {
                Page.SetIncreasedButtons();
            }
        }

        public override void BeforeNavigateOnNextPage()
        {
            // Hands the entered number on to later pages; Inicialize reads it back to prefill the
            // field.
            Application.Prepayment.Requisites = Page.Number;
        }

        public override int TimeOnPage
        {
            get
            {
                // The value is the larger of 120 and 60 per provider field. For example, 3 fields
                // give 180, while 1 field gives 60, which is raised to 120; without a provider it
                // is 120.
                int time = 120;
                if (Provider == null)
                {
                    return time;
                }
                int t = Provider.Provider.Fields.Count * 60;
                if (t <= time)
                {
                    t = time;
                }
                return t;
            }
        }

        protected virtual void Page_onPhoneEntered(string obj)
        {
            // For a simple-number provider, work happens only when it is cellular: the input is
            // normalised to 10 digits and passed to Cellular. A simple non-cellular provider does
            // nothing here. Every other provider tries auto-fill instead.
            if (ProviderHelper.IsSimpleNumber(Provider.Provider))
            {
                if (IsCellularPage)
                {
                    string ph = PhoneFormatter.FormatPhone(obj, NumberFormatEnum.Digit10);
                    Cellular(ph);
                }
            }
            else
            {
                AutoFill(obj);
            }
        }

        /// <summary>
        /// When the provider allows auto-fill, requisites are looked up from past payments by phone
        /// and provider id. The provider's prefixes are stripped if it has any. An empty lookup
        /// leaves the field unchanged.
        /// </summary>
        protected virtual void AutoFill(string phone)
        {
            if (Provider.Provider.IsAutoFill)
            {
                string prefix = PaymentBaseWrapper.GetAutoFillRequisites(phone, Provider.Provider.ProviderId);
                if (!string.IsNullOrEmpty(prefix))
                {
                    if (ProviderHelper.HasPrefix(Provider.Provider))
                    {
                        prefix = ProviderHelper.ClearPrefixes(Provider.Provider, prefix);
                    }
                    Page.Number = prefix;
                }
            }
        }

        /// <summary>
        /// Resolves the operator for a 10-digit phone and records its DEF code in
        /// Prepayment.ExtData. defCode starts at 0 and is filled by DEFCodesWrapper through ref.
        /// int.MinValue is treated as "no code", and then nothing is appended.
        /// </summary>
        protected virtual void Cellular(string phone)
        {
            int defCode = 0;
            if (IsAnyCellularPage)
            {
                string provider = string.Empty;
                try
                {
                    // The portability lookup comes first. The DEF table is consulted only when it
                    // yields nothing, and that call also fills defCode.
                    provider = MNPWrapper.GetProviderByPhone(phone);
                    if (string.IsNullOrEmpty(provider))
                    {
                        provider = DEFCodesWrapper.GetProviderByPhone(phone, ref defCode);
                    }
                }
                catch (Exception ex)
                {
                    // Lookup failures are logged, and provider stays empty, so the code below
                    // falls back to "unknown" and number entry continues.
                    Logs.Trace("Cellular(...)", ex, TraceCategoryEnum.SYSTEM);
                }
                if (string.IsNullOrEmpty(provider))
                {
                    provider = "unknown";
                }
                // If the resolved id has no configured provider, the "unknown" provider is used.
                // Only if that one is missing too is the switch skipped and logged.
                var p = GUIModelWrapper.GetProviderById(provider);
                if (p == null)
                {
                    p = GUIModelWrapper.GetProviderById("unknown");
                }
                if (p != null)
                {
                    // Keeps the prepayment, the Provider property, the active element and the page
                    // all pointing at the same provider.
                    Application.Prepayment.Provider = Provider = p;
                    Application.ActiveElement = p;
                    Page.SetProvider(p);
                }
                else
                {
                    Logs.Trace("BaseEnterNumberPage.Cellular(string phone)", TraceCategoryEnum.SYSTEM);
                }
            }
            else
            {
                // With a fixed operator only the portability lookup is used. The customer is asked
                // before switching, and only when it names a different configured provider;
                // declining keeps the original.
                string provider = MNPWrapper.GetProviderByPhone(phone);
                if (!string.IsNullOrEmpty(provider) && Provider.Provider.ProviderId != provider)
                {
                    var p = GUIModelWrapper.GetProviderById(provider);
                    if (p != null)
                    {
                        string msg = EnterNumberPageTexts.GetChangeOperatorText(Provider.UIElement.Label, p.UIElement.Label);
                        bool c = Page.ConfirmAction(msg, "Изменить", "Оставить");
                        if (c)
                        {
                            Application.Prepayment.Provider = Provider = p;
                            Application.ActiveElement = p;
                            Page.SetProvider(p);
                        }
                    }
                }
            }

            // If defCode is still 0 here, no DEF lookup has filled it yet, so it is looked up now
            // only for the code; the provider it returns is ignored.
            if (defCode == 0)
            {
                DEFCodesWrapper.GetProviderByPhone(phone, ref defCode);
            }
            if (defCode != int.MinValue)
            {
                // Appended after whatever ExtData already holds; for example, a code of 77 adds
                // "sbj=77;".
                Application.Prepayment.ExtData += string.Format("sbj={0};", defCode);
            }
        }
    }

    /// <summary>
    /// Stores a provider and a message in the constructor and passes both to the page in
    /// Inicialize, after the base initialization.
    /// </summary>
    abstract class BaseDeadProviderPage<T> : BasePageType<T> where T : System.Windows.Controls.Page, IDeadProviderPage, new()
    {
        protected string Message { get; set; }

        protected ProviderElement Provider { get; set; }

        protected BaseDeadProviderPage(App app, ProviderElement provider, string message)
            : base(app)
        {
            Page = new T();
            Message = message;
            Provider = provider;
        }

        public override void Inicialize()
        {
            base.Inicialize();
            Page.SetDeadProvider(Provider, Message);
        }
    }

    /// <summary>
    /// Looks up earlier payments by the number and date typed on the page and reprints their
    /// receipts. The outcome text for each case is left in Message.
    /// </summary>
    abstract class BaseReceiptCopyPage<T> : BasePageType<T> where T : System.Windows.Controls.Page, IReceiptCopyPage, new()
    {
        protected string Message { get; set; }

        protected BaseReceiptCopyPage(App app)
            : base(app)
        {
            Page = new T();
        }

        protected virtual void FindAndPrintReceipt()
        {
            // A null result leads straight to the not-found message, and nothing is printed.
            Core.Finances.Payments.Model.Payment p = PaymentBaseWrapper.FindPayment(Page.Number, Page.Date);
            if (p != null)
            {
                try
                {
                    if (Application.PrintingIsAvailable)
                    {
                        var provider = GUIModelWrapper.GetProviderById(p.ProviderId);
                        #region Печать
                        var receiptFields = Application.GetReceiptFields(p, provider);
                        var receipt = Core.Checks.ChecksWrapper.GetReceiptText(receiptFields, provider.Provider);

                        // The receipt text is split into printer fragments and formatted. It is
                        // then printed via BeginInvoke on a pool thread, so Message reports
                        // printing as started, not finished. Exceptions raised while printing
                        // don't reach this catch.
                        var fragments = hardware.Common.Printers.Formatting.PrintFragmentUtility.ParseText(receipt);
                        hardware.Common.Printers.Formatting.Converter.Format(fragments);

                        Action<System.Collections.Generic.List<hardware.Common.Printers.Formatting.PrintFragment>> action =
                            new Action<System.Collections.Generic.List<hardware.Common.Printers.Formatting.PrintFragment>>(Application.PrintByFragments);
                        action.BeginInvoke(fragments, null, null);
                        #endregion

                        Message = "Платеж найден. Выполняется печать дубликата квитанции.";
                    }
                    else
                    {
                        Message = "Платеж найден. Печать дубликата квитанции невозможно из-за технической неисправности принтера.";
                    }
                }
                catch (Exception ex)
                {
                    Logs.Trace("BaseReceiptCopyPage.FindAndPrintReceipt()", ex, TraceCategoryEnum.SYSTEM);
                    Message = "Платеж с такими реквизитами найден, но печать дубликата квитанции невозможна из-за программной ошибки.";
                }
            }
            else
            {
                Message = "По введенным Вами реквизитам ничего не найдено! Убедитесь в правильности введенных данных.";
            }
        }

        /// <summary>
        /// List form of the lookup: every payment matching the page's number and date, returned as
        /// FindPayments gives it.
        /// </summary>
        protected virtual System.Collections.Generic.List<Core.Finances.Payments.Model.Payment> FindReceipts()
        {
            System.Collections.Generic.List<Core.Finances.Payments.Model.Payment> p = PaymentBaseWrapper.FindPayments(Page.Number, Page.Date);
            return p;
        }

        protected virtual void PrintReceipt(Core.Finances.Payments.Model.Payment payment)
        {
            try
            {
                if (Application.PrintingIsAvailable)
                {
                    var provider = GUIModelWrapper.GetProviderById(payment.ProviderId);
                    #region Печать
                    var receiptFields = Application.GetReceiptFields(payment, provider);
                    var receipt = Core.Checks.ChecksWrapper.GetReceiptText(receiptFields, provider.Provider);
                    #region Получение квитка гаджета оплаты
                    string qr = string.Empty;
                    // When Comment contains this marker text, the stored Comment is printed
                    // instead of the generated receipt, and ExtData is taken as the QR payload.
                    if (!string.IsNullOrEmpty(payment.Comment) && payment.Comment.Contains("Копия кассового чека"))
                    {
                        receipt = payment.Comment;

                        qr = payment.ExtData;
                    }
                    var fragments = hardware.Common.Printers.Formatting.PrintFragmentUtility.ParseText(receipt);
                    if (!string.IsNullOrEmpty(qr))
                    {
                        // With a QR payload, the two-argument PrintByFragments overload prints the
                        // fragments plus QR data built for the configured printer. Otherwise the
                        // fragments-only overload runs; both are started asynchronously.
                        var qrData = hardware.Common.QRCode.QRCodePrintersFactory.GetQRData(qr, Application.PrinterSettings);
                        Action<System.Collections.Generic.List<hardware.Common.Printers.Formatting.PrintFragment>, hardware.Common.QRCode.IQrData> action =
                            new Action<System.Collections.Generic.List<hardware.Common.Printers.Formatting.PrintFragment>, hardware.Common.QRCode.IQrData>(Application.PrintByFragments);
                        action.BeginInvoke(fragments, qrData, null, null);
                    }
                    else
                    {
                        Action<System.Collections.Generic.List<hardware.Common.Printers.Formatting.PrintFragment>> action =
                            new Action<System.Collections.Generic.List<hardware.Common.Printers.Formatting.PrintFragment>>(Application.PrintByFragments);
                        action.BeginInvoke(fragments, null, null);
                    }
                    #endregion
                    #endregion
                    Message = "Платеж найден. Выполняется печать дубликата квитанции.";
                }
                else
                {
                    Message = "Платеж найден. Печать дубликата квитанции невозможно из-за технической неисправности принтера.";
                }
            }
            catch (Exception ex)
            {
                Logs.Trace("BaseReceiptCopyPage.FindAndPrintReceipt()", ex, TraceCategoryEnum.SYSTEM);
                Message = "Платеж с такими реквизитами найден, но печать дубликата квитанции невозможна из-за программной ошибки.";
            }
        }
    }

    /// <summary>
    /// Checks the entered requisites against the provider's validation rule, either online through
    /// the web service or offline through a local function. It then shows a success, error or
    /// unknown result, and IsStrong decides whether Next is still offered.
    /// </summary>
    abstract class BaseValidationPage<T> : BasePageType<T> where T : System.Windows.Controls.Page, IValidationPage, new()
    {
        /// <summary>
        /// Milliseconds to wait for the online check before it counts as a timeout.
        /// </summary>
        const int WAIT_TIME = 10000;

        protected bool IsClosed
        {
            get;
            set;
        }

        protected BaseValidationPage(App app)
            : base(app)
        {
            Page = new T();
        }

        /// <summary>
        /// Set on leaving, so that a Validation still running on a pool thread won't update a page
        /// that is no longer current.
        /// </summary>
        public override void BeforeNavigateOnNextPage()
        {
            IsClosed = true;
        }

        /// <summary>
        /// Validation runs on a pool thread so that the web call and the waits inside it don't
        /// block the UI.
        /// </summary>
        public override void DownloadComplete()
        {
            Action a = new Action(Validation);
            a.BeginInvoke(null, null);
        }

        protected virtual void Validation()
        {
            var validation = Application.Prepayment.Provider.Provider.Validation;
            GUIModel.Model.ProviderModel.Validation.ValidationResultType result =
                GUIModel.Model.ProviderModel.Validation.ValidationResultType.Unknown;
            string message = string.Empty;
            // Start time for the minimum-duration wait after the check.
            DateTime d = DateTime.Now;

            try
            {
                GUIModel.Model.ProviderModel.Validation.FuncResult fr = null;
                if (validation.Type == GUIModel.Model.ProviderModel.Validation.ValidationType.Online)
                {
                    Func<string, string, GUIModel.Model.ProviderModel.Validation.FuncResult> func =
                        Application.WebService.OnlineCheckNumber;
                    IAsyncResult ar = func.BeginInvoke(Application.Prepayment.Provider.Provider.ProviderId,
                                                       Application.Prepayment.Requisites, null, null);
                    if (ar.AsyncWaitHandle.WaitOne(WAIT_TIME, true))
                    {
                        fr = func.EndInvoke(ar);
                    }
                    else
                    {
                        // Any exception thrown before result is assigned, this timeout included,
                        // ends in the empty catch and leaves result Unknown and message empty.
                        throw new ApplicationException("Timeout");
                    }
                }
                if (validation.Type == GUIModel.Model.ProviderModel.Validation.ValidationType.Offline)
                {
                    fr = validation.ValidateFunction.Invoke(Application.Prepayment.Requisites);
                }

                result = fr.Result ? GUIModel.Model.ProviderModel.Validation.ValidationResultType.Success
                                   : GUIModel.Model.ProviderModel.Validation.ValidationResultType.Error;
                message = fr.Description;
                // For fixed-sum providers, a successful reply also carries the amount. The text
                // between the prefix and the currency suffix is parsed into MinSum and appended to
                // Requisites as "sum=...;".
                if (result == GUIModel.Model.ProviderModel.Validation.ValidationResultType.Success &&
                    Helpers.GUIElementFacade.IsFixedSummProvider(Application.Prepayment.Provider.Provider.ProviderId))
                {
                    string first = "К оплате без учета комиссии: ";
                    string second = " руб.";
                    if (message.Contains("Сумма к оплате "))
                    {
                        first = "Сумма к оплате ";
                    }
                    // If the prefix starts at index 10 and is 20 characters long, f is 30, and s
                    // is the suffix position found from 30 on. min is then the text between them,
                    // e.g. "150", which sets MinSum to 150. If the prefix is absent, IndexOf gives
                    // -1, so f is one less than the prefix length, s becomes -1 and min is empty.
                    int f = message.IndexOf(first) + first.Length;
                    int s = f < first.Length ? -1 : message.IndexOf(second, f);
                    string min = s < 0 ? string.Empty : message.Substring(f, s - f);
                    if (DecimalParser.IsDecimalValue(min))
                    {
                        Application.Prepayment.Provider.Provider.MinSum = DecimalParser.Parse(min);
                    }
                    // MinSum keeps its previous value when nothing is parsed. So this checks
                    // whatever amount the provider then holds, and zero or less turns the result
                    // into an error with a fixed message.
                    if (Application.Prepayment.Provider.Provider.MinSum <= 0)
                    {
                        result = GUIModel.Model.ProviderModel.Validation.ValidationResultType.Error;
                        message = "Проверка завершилась неудачей. Проверьте введенные данные и повторите попытку.";
                    }
                    else
                    {
                        Application.Prepayment.Requisites += "sum=" +
                                                             Application.Prepayment.Provider.Provider.MinSum +
                                                             ";";
                    }
                }
            }
            catch { }

            // Polls every 300 ms, at most 10 times, until 3 seconds have passed since d. A check
            // that took 1 s waits about 2 s more, one over 3 s waits none, so the result never
            // appears sooner than about 3 s after start.
            for (int i = 0; i < 10; i++)
            {
                if (DateTime.Now.Subtract(d) > TimeSpan.FromSeconds(3))
                {
                    break;
                }
                Thread.Sleep(300);
            }
            if (!IsClosed)
            {
                // Page calls must run on the UI thread, so the outcome is posted to the
                // dispatcher, and only while the page is still current.
                Application.Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        switch (result)
                        {
                            case GUIModel.Model.ProviderModel.Validation.ValidationResultType.Success:
                                Page.SetSuccessResultValidation(message);
                                Page.ShowNextButton();
                                break;
                            case GUIModel.Model.ProviderModel.Validation.ValidationResultType.Error:
                                {
                                    // Non-strong validation lets the customer continue after an
                                    // error, with a note appended. Strong validation shows the
                                    // error without the Next button.
                                    if (!validation.IsStrong)
                                    {
                                        if (!string.IsNullOrEmpty(message))
                                        {
                                            message += Environment.NewLine;
                                        }
                                        message +=
                                            "Тем не менее, если Вы уверены в правильности введенных данных Вы можете перейти к оплате.";
                                        Page.ShowNextButton();
                                    }
                                    Page.SetErrorResultValidation(message);
                                    break;
                                }
                            // An unknown outcome (timeout or exception) blocks payment only under
                            // strong validation; otherwise Next is shown.
                            case GUIModel.Model.ProviderModel.Validation.ValidationResultType.Unknown:
                                {
                                    Page.SetUnknownResultValidation();
                                    if (validation.IsStrong)
                                    {
                                        message += "Проверка номера завершилась неудачей. Оплата невозможна.";
                                    }
                                    else
                                    {
                                        Page.ShowNextButton();
                                    }
                                    break;
                                }
                        }
                    }));
            }
        }
    }

    /// <summary>
    /// Asks the web service whether the fiscal server works for this terminal, then checks that
    /// printing is available. On success it moves to NextPage; otherwise it shows a retry message.
    /// </summary>
    abstract class BaseValidationServerPage<T> : BasePageType<T> where T : System.Windows.Controls.Page, IValidationPage, new()
    {
        #region Constants
        /// <summary>
        /// Milliseconds to wait for the fiscal server check.
        /// </summary>
        const int WAIT_TIME = 30000;
        #endregion

        /// <summary>
        /// Page to open once both the server and printing checks pass; supplied by each subclass.
        /// </summary>
        protected abstract Abstractions.IBaseState NextPage { get; }

        protected bool IsClosed { get; set; }

        protected BaseValidationServerPage(App app)
            : base(app) 
        {
            Page = new T();
        }

        public override void BeforeNavigateOnNextPage()
        {
            IsClosed = true;
        }

        public override void DownloadComplete()
        {
            Action a = new Action(Validation);
            a.BeginInvoke(null, null);
        }

        protected virtual void Validation()
        {
            bool result = false;

            try
            {
                Func<long, bool> func = Application.WebService.GetIsWorkFiscalServer;
                IAsyncResult ar = func.BeginInvoke(Application.AuthData.TerminalId, null, null);
                if (ar.AsyncWaitHandle.WaitOne(WAIT_TIME, true)) // true - exit synchronization domain
                {
                    result = func.EndInvoke(ar);
                    if (result)
                    {
                        // CheckPrinterStatus is started on a pool thread, and PrintingIsAvailable
                        // is read after a fixed 500 ms whether or not that check has finished.
                        new Action<object>(Application.CheckPrinterStatus).BeginInvoke(null, null, null);
                        Thread.Sleep(500);
                        if (!Application.PrintingIsAvailable)
                        {
                            result = false;
                        }
                    }
                }
                else
                {
                    // A timeout, like any exception in this block, reaches the empty catch and
                    // leaves result false, so the page shows the retry message.
                    throw new ApplicationException("Timeout");
                }
            }
            catch { }

            if (!IsClosed)
            {
                // Uses the page's dispatcher, so NextPage is read and navigation happens on the UI
                // thread.
                this.Page.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    if (result) 
                    {
                        Application.CurrentPageType = NextPage;
                        return;
                    }
                    var msg = "Попробуйте повторить операцию позже";
                    Page.SetErrorResultValidation(msg);
                }));
            }            
        }
    }

    /// <summary>
    /// Registers the payment: it obtains a transaction id, builds the payment records and fiscal
    /// positions, and sends the cash-register check. It then navigates to ReadyPage or EMailPage
    /// depending on the fiscal mode and the reply.
    /// </summary>
    abstract class BaseProcessPaymentPage<T> : BasePageType<T> where T : System.Windows.Controls.Page, IPage, new()
    {
        /// <summary>
        /// Milliseconds to wait for the cash-register check reply.
        /// </summary>
        const int WAIT_TIME = 60000;

        /// <summary>
        /// Destinations chosen after the fiscal reply; EMailPage is used only in FiscalFarm or
        /// FiscalSupport mode with an empty reply.
        /// </summary>
        protected abstract Abstractions.IBaseState ReadyPage { get; }
        protected abstract Abstractions.IBaseState EMailPage { get; }
        protected bool IsClosed { get; set; }

        protected BaseProcessPaymentPage(App app)
            : base(app)
        {
            Page = new T();
        }

        public override void BeforeNavigateOnNextPage()
        {
            IsClosed = true;
        }

        public override void DownloadComplete()
        {
            Action a = new Action(Validation);
            a.BeginInvoke(null, null);
        }

        protected virtual void Validation()
        {
            try
            {                
                // Stored on Application before use, so the same number goes into the payment
                // records and the check request.
                Application.TransactionNumber = Application.GetPaymentTransactionId();

                var payments = Core.Finances.Payments.PaymentCreator.CreatePayment(Application.Prepayment, Application.TransactionNumber, string.Empty);
                var fiscalPositions = Application.GetFiscalCheckPosition(payments);

                Func<long, long, List<ClientServer.FiscalSubject>, string> func = Application.WebService.SendCashregisterCheck;
                IAsyncResult ar = func.BeginInvoke(Application.AuthData.TerminalId, Application.TransactionNumber, Application.ConvertToFiscalSubjects(fiscalPositions), null, null);
                if (ar.AsyncWaitHandle.WaitOne(WAIT_TIME, true)) // true - exit synchronization domain
                {
                    // The reply is kept on Application for later pages. A reply of "error" is
                    // normalised to empty, so it is routed the same as no reply.
                    Application.FiscalServerLastResponse = func.EndInvoke(ar);
                    string sTrace = "FiscalResponse=NULL";
                    if (!string.IsNullOrEmpty(Application.FiscalServerLastResponse))
                    {
                        sTrace = string.Format("FiscalResponse=[{0}]", Application.FiscalServerLastResponse);
                    }                    
                    Logs.Trace(sTrace, TraceCategoryEnum.SYSTEM);
                    if (Application.FiscalServerLastResponse == "error")
                    {
                        Application.FiscalServerLastResponse = string.Empty;                    
                    }
                }
                else
                {
                    // On a timeout or any earlier exception, FiscalServerLastResponse is not
                    // assigned in this run and keeps whatever value it already held.
                    throw new ApplicationException("Timeout");
                }

            }
            catch { }

            if (!IsClosed)
            {
                this.Page.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    // In FiscalFarm or FiscalSupport mode, an empty stored reply leads to
                    // EMailPage. Any other mode, or a non-empty reply, goes to ReadyPage.
                    if ((Application.FiscalServer.Mode == Core.Settings.Common.Fiscal.FiscalServerMode.FiscalFarm) ||
                        (Application.FiscalServer.Mode == Core.Settings.Common.Fiscal.FiscalServerMode.FiscalSupport))
                    {
                        if (string.IsNullOrEmpty(Application.FiscalServerLastResponse))
                        {
                            Application.CurrentPageType = EMailPage;
                            return;
                        }                        
                    }
                    Application.CurrentPageType = ReadyPage;
                }));                
            }
        }

        /// <summary>
        /// Applies the same mode and reply routing as the dispatcher callback in Validation.
        /// </summary>
        void Page_onTicketFinished()
        {
            if ((Application.FiscalServer.Mode == Core.Settings.Common.Fiscal.FiscalServerMode.FiscalFarm) ||
                (Application.FiscalServer.Mode == Core.Settings.Common.Fiscal.FiscalServerMode.FiscalSupport))
            {
                if (string.IsNullOrEmpty(Application.FiscalServerLastResponse))
                {
                    Application.CurrentPageType = EMailPage;
                    return;
                }
            }
            Application.CurrentPageType = ReadyPage;
        }
    }
}
