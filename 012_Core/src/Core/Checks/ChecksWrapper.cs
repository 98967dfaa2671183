namespace Core.Checks
{
    using System;
    using Core.Checks.Encashments;
    using Core.Checks.Payments;
    using Core.Checks.Settings;
    using Core.Finances.Encashments;
    using Core.Finances.Encashments.Model;
    using Core.Finances.Payments.Model;
    using GUIModel.Model.ProviderModel;
    using Helpers.Tracing;

    /// <summary>
    /// Класс осуществляющий обертку над объектами получения текста чеков
    /// </summary>
    public static class ChecksWrapper
    {
        /// <summary>
        /// Порядковый номер терминала
        /// </summary>
        private static int TerminalNumber { get; set; }

        /// <summary>
        /// Настройки чека
        /// </summary>
        private static ReceiptSettings Settings { get; set; }

        /// <summary>
        /// Фабрика сбора чеков выемки
        /// </summary>
        private static EncashmentCheckFactory EncashmentFactory { get; set; }

        /// <summary>
        /// Фабрика сбора чеков приема
        /// </summary>
        private static IPaymentReceiptFactory PaymentReceiptFactory { get; set; }

        /// <summary>
        /// Метод инициализации
        /// </summary>
        /// <param name="terminalId">Идентификатор терминала</param>
        /// <param name="settings">Формат чеков</param>
        public static void Initialize(int terminalId, ReceiptSettings settings)
        {
            // Initialize never throws. Any failure, including a null settings argument, is only
            // logged, and properties assigned before the failing step keep their new values.
            try
            {
                TerminalNumber = terminalId;
                Settings = settings;
                // Nominals and currency name are read once here. Encashment receipts keep using
                // them until Initialize is called again.
                EncashmentFactory = new EncashmentCheckFactory(EncashmentBaseWrapper.GetNominals(MoneyTypeEnum.Banknote), EncashmentBaseWrapper.GetNominals(MoneyTypeEnum.Coin), EncashmentBaseWrapper.CurrencyName);
                // A Type that matches none of the cases leaves PaymentReceiptFactory as it was
                // (null on the first call). The receipt methods then return the placeholder text.
                switch (Settings.Type)
                {
                    case ReceiptType.Regular:
                        PaymentReceiptFactory = new RegularPaymentReceiptFactory(Settings);
                        break;
                    case ReceiptType.Short:
                        PaymentReceiptFactory = new ShortPaymentReceiptFactory(Settings);
                        break;
                    case ReceiptType.Law:
                        PaymentReceiptFactory = new TerminalFAPaymentReceiptFactory(Settings);
                        break;
                }
            }
            catch (Exception exp)
            {
                Logs.Trace("ChecksWrapper.Initialize()", exp, TraceCategoryEnum.ERROR);
            }
        }

        /// <summary>
        /// Метод возвращает текст чека выемки по текущему составу инкассвации
        /// </summary>
        /// <param name="encashment">Состав инкассации</param>
        /// <param name="type">Тип выемки</param>
        /// <param name="performer">Имя инкассатора</param>
        /// <param name="adress">Адрес устройства</param>
        /// <param name="additionalText">Произвольный текст</param>
        /// <returns>Текст чека выемки</returns>
        public static string GetEncashmentText(CurrentEncashment encashment, EncashmentTypeEnum type, string performer, string adress, string additionalText)
        {
            // An empty encashment yields an empty string and EncashmentFactory is not touched.
            if (encashment.IsEmpty)
            {
                return string.Empty;
            }

            // Initialize must have run before this call, because EncashmentFactory has no null
            // check here.
            return EncashmentFactory.CurrentEncashmentText(encashment, type, TerminalNumber, performer, adress, additionalText);
        }

        /// <summary>
        /// Метод возвращает текст чека выемки по составу инкассвации из хранилища
        /// </summary>
        /// <param name="encashment">Состав инкассации</param>
        /// <param name="performer">Имя инкассатора</param>
        /// <param name="adress">Адрес устройства</param>
        /// <param name="additionalText">Произвольный текст</param>
        /// <returns>Текст чека выемки</returns>
        public static string GetEncashmentText(Encashment encashment, string performer, string adress, string additionalText)
        {
            // Unlike the overload above, there is no empty-encashment check, so a receipt is built
            // for any stored encashment.
            return EncashmentFactory.EncashmentText(encashment, TerminalNumber, performer, adress, additionalText);
        }

        /// <summary>
        /// Метод возвращает текст ЧЕКА
        /// </summary>
        /// <param name="fields">Набор данных для чека</param>
        /// <param name="provider">Сервис</param>
        /// <returns>Текст ЧЕКА</returns>
        public static string GetReceiptText(System.Collections.Generic.Dictionary<ReceiptField, string> fields, Provider provider)
        {
            // A null factory means Initialize did not run or did not reach this step. A fixed
            // message is returned instead of throwing, so callers always get text.
            if (PaymentReceiptFactory != null)
            {
                return PaymentReceiptFactory.GetReceiptText(fields, provider);
            }

            return "Текст чека не сформирован!";
        }

        /// <summary>
        /// Метод возвращает текст ЧЕКА для печати на фискальном принтере
        /// </summary>
        /// <param name="fields">Набор данных для чека</param>
        /// <param name="provider">Сервис</param>
        /// <param name="shortCheck">Заполнение короткого фискального чека</param>
        /// <returns>Текст ЧЕКА</returns>
        public static string GetFiscalReceiptText(System.Collections.Generic.Dictionary<ReceiptField, string> fields, Provider provider, bool shortCheck = false)
        {
            // shortCheck is passed through unchanged. The same fallback text as GetReceiptText is
            // used when there is no factory.
            if (PaymentReceiptFactory != null)
            {
                return PaymentReceiptFactory.GetFiscalReceiptText(fields, provider, shortCheck);
            }

            return "Текст чека не сформирован!";
        }

        /// <summary>
        /// Тестовая строка
        /// </summary>
        /// <returns>Текст чека</returns>
        public static string GetTestReceiptText()
        {
            // Fixed text that depends on neither Initialize nor the receipt settings, so it can be
            // produced before anything is configured.
            return string.Empty + "Yellow Submarine" + Environment.NewLine + Environment.NewLine +
                "In the town where I was born" + Environment.NewLine +
                "Lived a man who sailed to sea" + Environment.NewLine +
                "And he told us of his life" + Environment.NewLine +
                "In the land of submarines" + Environment.NewLine +
                "So we sailed up to the sun" + Environment.NewLine +
                "Till we found a sea of green" + Environment.NewLine +
                "And we lived beneath the waves" + Environment.NewLine +
                "in our yellow submarine" + Environment.NewLine + Environment.NewLine +
                "We all live in a yellow submarine" + Environment.NewLine +
                "Yellow submarine, yellow submarine" + Environment.NewLine +
                "We all live in a yellow submarine" + Environment.NewLine +
                "Yellow submarine, yellow submarine" + Environment.NewLine + Environment.NewLine +
                "And our friends are all aboard" + Environment.NewLine +
                "Many more of them live next door" + Environment.NewLine +
                "And the band begins to play" + Environment.NewLine + Environment.NewLine +
                "We all live in a yellow submarine" + Environment.NewLine +
                "Yellow submarine, yellow submarine" + Environment.NewLine +
                "We all live in a yellow submarine" + Environment.NewLine +
                "Yellow submarine, yellow submarine" + Environment.NewLine;
        }
    }
}
