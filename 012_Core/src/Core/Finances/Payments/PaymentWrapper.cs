/*
 * Gives static access to the payment database. Each call opens a new PaymentProvider, and a cached
 * count of unsent payments is kept and published through NotSendedCountChange. Initialize must run
 * first: it prepares PaymentSigner, creates the database and table when needed, and drops payments
 * whose signatures do not match. Reads of payment lists go through the same signature check.
 * Search methods turn a phone, transaction number or account into lookups, falling back from one
 * kind to the next. CurrentSubject caches the most frequent sbj value found in stored payment
 * ExtData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Cellular.Helpers;
using Core.Finances.FiscalHistory;
using Core.Finances.Payments.Helpers;
using Core.Finances.Payments.Model;
using GUIModel.Helpers;
using GUIModel.Logic;
using GUIModel.Model;
using GUIModel.Model.ProviderModel.Fields;
using Helpers.Checkers;
using Helpers.Converters;
using Helpers.Parsers;
using Helpers.Tracing;

namespace Core.Finances.Payments
{
    /// <summary>
    /// Удобная оболочка для PaymentProvider
    /// </summary>
    public static class PaymentBaseWrapper
    {
        /// <summary>
        /// Количество неотправленных платежей изменилось
        /// </summary>
        public static event Action<int> NotSendedCountChange;

        #region Члены

        /// <summary>
        /// Инициализирован компонент?
        /// </summary>
        private static bool InitializeFlag { get; set; }

        /// <summary>
        /// Количество не отправленные платежей
        /// </summary>
        private static int notSendedCount = int.MinValue;

        /// <summary>
        /// Всего платежей в базе
        /// </summary>
        public static int TotalCount
        {
            // Queried from the database on every read, with no caching.
            get { return new PaymentProvider().TotalCount; }
        }

        /// <summary>
        /// Количество неотправленных платежей
        /// </summary>
        public static int NotSendedCount
        {
            get
            {
                // A negative value means not loaded yet. The field starts at int.MinValue, so the
                // first read goes to the database.
                if (notSendedCount < 0)
                {
                    notSendedCount = new PaymentProvider().NotSendedCount;
                }
                return notSendedCount;
            }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Инициализация
        /// </summary>
        public static void Initialize(int terminalId, string login, string password)
        {
            try
            {
                // The flag is set before any work, so if a later step throws, all later calls
                // still return at once without retrying.
                if (!InitializeFlag)
                {
                    InitializeFlag = true;
                    // The signer is set up before GetAllPayments below, which recomputes
                    // signatures.
                    PaymentSigner.Initialize(terminalId, login, password);
                    var provider = new PaymentProvider();
                    if (provider.CreateDBIfNotExists())
                    {
                        if (!provider.PaymentTableIsExists())
                        {
                            provider.CreatePaymentTable();
                        }
                        // The list is discarded; the call is made so stored payments with wrong
                        // signatures are deleted at startup.
                        GetAllPayments();
                    }
                    else
                    {
                        // Reached when the database could not be created; the table check and
                        // signature sweep are skipped.
                        Logs.Trace("PaymentBaseWrapper.Initialize()", TraceCategoryEnum.HardWare);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only traced, so callers get no sign that initialization failed.
                Logs.Trace("PaymentBaseWrapper.PaymentBaseWrapper(...)", ex, TraceCategoryEnum.HardWare);
            }
        }

        /// <summary>
        /// Добавление платежа в базу
        /// </summary>
        public static void AddPaymentToBase(Payment payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException();
            }
            new PaymentProvider().AddPayment(payment);
            // If the count was never loaded, int.MinValue + 1 is still negative, so the
            // NotSendedCount read below reloads it from the database, including the new row.
            notSendedCount++;
            if (NotSendedCountChange != null)
            {
                NotSendedCountChange(NotSendedCount);
            }
        }

        /// <summary>
        /// Получить все платежи.
        /// </summary>
        public static List<Payment> GetAllPayments()
        {
            // Only payments whose signature checks out are returned; the others are removed from
            // the database on the way.
            return ValidateAndDeletePayments(new PaymentProvider().GetAllPayments());
        }

        /// <summary>
        /// Получить все неотправленные платежи
        /// </summary>
        public static List<Payment> GetNotSendedPayments()
        {
            return ValidateAndDeletePayments(new PaymentProvider().GetNotSendedPayments());
        }

        /// <summary>
        /// Пометка отправленными платежей
        /// </summary>
        public static void MarkAsSendPayments(long[] transactions)
        {
            if (transactions == null || transactions.Length == 0)
            {
                return;
            }
            var provider = new PaymentProvider();
            foreach (long transaction in transactions)
            {
                var payment = provider.GetPaymentByTransactionId(transaction);
                // Payments that are already sent, or missing, are skipped, so the counter only
                // drops for rows this call changes.
                if (payment != null && !payment.IsSended)
                {
                    payment.IsSended = true;
                    // IsSended is part of what gets re-signed, so the stored signature is
                    // refreshed together with the sent mark.
                    payment.Signature = PaymentSigner.GetSignature(payment);
                    provider.MarkAsSendPayment(payment.TransactionId, payment.Signature);
                    // Keeps the counter at zero or above, and leaves the unloaded marker alone so
                    // the next read reloads it.
                    if (notSendedCount > 0)
                    {
                        notSendedCount--;
                    }
                }
            }
            // Raised once after the loop, even when no payment changed.
            if (NotSendedCountChange != null)
            {
                NotSendedCountChange(NotSendedCount);
            }
        }

        /// <summary>
        /// Получить максимальный идентификатор транзакции среди последних платежей.
        /// </summary>
        public static long MaxTransaction
        {
            get
            {
                // Only the last three payments are considered, and long.MinValue means there are
                // none.
                var payments = new PaymentProvider().GetLast3Payments();
                if (payments == null) return long.MinValue;
                if (payments.Count == 0) return long.MinValue;
                return payments.Max(x => x.TransactionId);
            }
        }

        /// <summary>
        /// Есть 3 последних платежа без комиссии?
        /// </summary>
        public static bool ThreeNoCommissionPayments
        {
            get
            {
                var payments = new PaymentProvider().GetLast3Payments();
                // True only when three payments come back and each has Amount equal to AmountAll;
                // fewer than three gives false.
                return payments.Count(x => x.Amount == x.AmountAll) == 3;
            }
        }

        /// <summary>
        /// Получить самых востребованных поставщиков.
        /// </summary>
        public static List<string> GetMostPaidProviders()
        {
            // Returns only the provider ids from the same dictionary that
            // GetProvidersAndPaymentsCount returns.
            return new PaymentProvider().GetMostPaidProviders().Keys.ToList();
        }

        /// <summary>
        /// Получить список провайдеров отсортированных по количеству платежей.
        /// </summary>
        public static Dictionary<string, int> GetProvidersAndPaymentsCount()
        {
            return new PaymentProvider().GetMostPaidProviders();
        }

        /// <summary>
        /// Получить шаблоны по номеру телефона
        /// </summary>
        public static List<PaymentTemplate> GetTemplates(string phone)
        {
            List<PaymentTemplate> templates = new List<PaymentTemplate>();
            var numbers = new PaymentProvider().GetBindingsByPhone(phone);
            foreach (ProviderNumber number in numbers)
            {
                var model = GUIModelWrapper.GetProviderById(number.ProviderId);
                // Bindings to providers that are unknown or disabled produce no template.
                if (model != null && model.Provider.IsEnabled)
                {
                    templates.Add(new PaymentTemplate
                    {
                        Provider = model,
                        Requisites = number.Requisites,
                    });
                }
            }
            return templates;
        }

        /// <summary>
        /// Получить реквизиты по номеру телефона и поставщику
        /// </summary>
        public static string GetAutoFillRequisites(string phone, string providerId)
        {
            return new PaymentProvider().GetRequisitesByPhoneAndProviderId(phone, providerId);
        }

        /// <summary>
        /// Поиск платежа
        /// </summary>
        public static Payment FindPayment(long transactionNumber)
        {
            return new PaymentProvider().GetPaymentByTransactionId(transactionNumber);
        }

        /// <summary>
        /// Поиск платежа
        /// </summary>
        public static Payment FindPayment(string number, DateTime date)
        {
            Payment payment = null;
            var phone = string.Empty;
            // Accepts a 10-digit number starting with 9 as a phone.
            if (InputChecker.IsOnlyDigits(number) && number.Length == 10 && number[0] == '9')
            {
                phone = number;
            }
            // An 11-digit form starting with 89 loses the leading 8, for example 89101234567
            // becomes 9101234567.
            if (InputChecker.IsOnlyDigits(number) && number.Length == 11 && number[0] == '8' && number[1] == '9')
            {
                phone = number.Substring(1, 10);
            }
            if (!string.IsNullOrEmpty(phone))
            {
                payment = new PaymentProvider().GetPaymentByPhoneAndDate(phone, date);
            }
            // Lookup order is phone and date, then the digits as a transaction id, then the raw
            // text as an account and date.
            if (payment == null)
            {
                long transactionId;
                // Digit strings too long for a long fail TryParse and go straight to the account
                // search.
                if (InputChecker.IsOnlyDigits(number) && long.TryParse(number, out transactionId))
                {
                    payment = new PaymentProvider().GetPaymentByTransactionId(transactionId);
                }
                if (payment == null)
                {
                    payment = new PaymentProvider().GetPaymentByAccountAndDate(number, date);
                }
            }
            return payment;
        }

        /// <summary>
        /// Поиск платежей
        /// </summary>
        public static List<Payment> FindPayments(string number, DateTime date)
        {
            List<Payment> payments = new List<Payment>();
            var phone = string.Empty;
            if (InputChecker.IsOnlyDigits(number) && number.Length == 10 && number[0] == '9')
            {
                phone = number;
            }
            if (InputChecker.IsOnlyDigits(number) && number.Length == 11 && number[0] == '8' && number[1] == '9')
            {
                phone = number.Substring(1, 10);
            }
            if (!string.IsNullOrEmpty(phone))
            {
                // Uses the same phone rules and fallback order as FindPayment, but returns every
                // match from the first lookup that finds any.
                payments = new PaymentProvider().GetPaymentsByPhoneAndDate(phone, date);
            }
            if (payments == null || payments.Count == 0)
            {
                payments = new List<Payment>();
                long transactionId;
                if (InputChecker.IsOnlyDigits(number) && long.TryParse(number, out transactionId))
                {
                    var found = new PaymentProvider().GetPaymentByTransactionId(transactionId);
                    if (found != null)
                    {
                        payments.Add(found);
                    }
                }
                if (payments.Count == 0)
                {
                    // This result is used as returned, so a null from the provider becomes the
                    // method's result.
                    payments = new PaymentProvider().GetPaymentsByAccountAndDate(number, date);
                }
            }
            if (payments != null)
            {
                List<Payment> newpayments = new List<Payment>();
                foreach (var p in payments)
                {
                    // Comment and ExtData on the returned objects are replaced. They stay empty
                    // unless fiscal history has an entry for the transaction, in which case its
                    // comment and uart text are used.
                    p.Comment = p.ExtData = string.Empty;
                    var comment = string.Empty;
                    var uart = string.Empty;
                    if (FiscalHistoryWrapper.GetFiscalHistoryPayment(p.TransactionId, out comment, out uart))
                    {
                        p.Comment = comment;
                        p.ExtData = uart;
                    }
                    // Payments with this provider id are left out of the results.
                    if (p.ProviderId != "4050r")
                    {
                        newpayments.Add(p);
                    }
                }
                payments = newpayments;
            }
            return payments;
        }

        /// <summary>
        /// -1 means not computed; after the first read it never returns to -1.
        /// </summary>
        private static int currentSubject = -1;

        /// <summary>
        /// Most frequent sbj value in ExtData among stored payments with subjects, or int.MinValue
        /// when there are fewer than 10 such payments or none has a numeric sbj.
        /// </summary>
        public static int CurrentSubject
        {
            get
            {
                if (currentSubject == -1)
                {
                    // Set before the scan, so the database is read only once even when no subject
                    // is found.
                    currentSubject = int.MinValue;
                    //берем платежи с предметами расчетов
                    var payments = new PaymentProvider().GetPaymentsWithSubjects();
                    if (payments.Count >= 10) //если платежей не менее 10
                    {
                        Dictionary<int, int> subjectsCount = new Dictionary<int, int>();
                        int maxKey = int.MinValue;
                        foreach (var payment in payments)
                        {
                            if (payment.ExtData.Contains("sbj="))
                            {
                                var semicolon = new StringParser(payment.ExtData);
                                string strSubject = semicolon.GetParamValue("sbj");
                                if (!string.IsNullOrEmpty(strSubject) && InputChecker.IsOnlyDigits(strSubject))
                                {
                                    int subject = int.Parse(strSubject);
                                    if (!subjectsCount.ContainsKey(subject))
                                    {
                                        subjectsCount.Add(subject, 0);
                                    }
                                    subjectsCount[subject]++;
                                    // The leader changes only on a strictly higher count. Example:
                                    // sbj 1, 2, 2, 1 gives leader 1, then 2 at count 2, and the
                                    // final 1 ties at 2 without taking over, so the result is 2.
                                    if (maxKey == int.MinValue)
                                    {
                                        maxKey = subject;
                                    }
                                    else
                                    {
                                        //сравниваем количество платежей с текущим предметом и с самым частым
                                        if (subjectsCount[subject] > subjectsCount[maxKey])
                                        {
                                            maxKey = subject;
                                        }
                                    }
                                }
                            }
                        }
                        currentSubject = maxKey;
                    }
                }
                return currentSubject;
            }
        }

        /// <summary>
        /// Проверить на соответствие подписи, удалить если неверно
        /// </summary>
        private static List<Payment> ValidateAndDeletePayments(List<Payment> payments)
        {
            var toDelete = new List<long>();
            var trueList = new List<Payment>();
            foreach (var payment in payments)
            {
                // The stored signature is compared with one recomputed from the stored fields, and
                // any difference marks the row for deletion.
                if (payment.Signature != PaymentSigner.GetSignature(payment))
                {
                    toDelete.Add(payment.TransactionId);
                }
                else
                {
                    trueList.Add(payment);
                }
            }
            if (toDelete.Count != 0)
            {
                Logs.Message(string.Format("Обнаружена неверная подпись у {0} платежей в БД. Удаление...", toDelete.Count));
                // All mismatched rows are deleted in one call and left out of the returned list.
                new PaymentProvider().DeletePayments(toDelete.ToArray());
            }
            return trueList;
        }

        #endregion
    }
}
