using Helpers.Tracing;

namespace Core.Finances.FiscalHistory
{
    /// <summary>
    /// Класс обертка - позволяет использовать возможности FiscalHistory, без каких либо операций с базой данных.
    /// Все действия по работе с базой данных автоматизированы.
    /// </summary>
    public static class FiscalHistoryWrapper
    {
        /// <summary>
        /// База данных истории фискального режима готова.
        /// </summary>
        private static bool FiscalHistoryReady { get; set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        static FiscalHistoryWrapper()
        {
            // A static constructor runs once per process. Any failure is logged and swallowed,
            // which leaves FiscalHistoryReady false. Both public methods then quietly do nothing
            // instead of throwing.
            try
            {
                // БД фискальных данных еще неготова.
                FiscalHistoryReady = false;

                // Работаем с БД.
                var history = new FiscalHistoryProvider();

                // Создаем БД, если требуется.
                history.CreateDBIfNotExists();

                // И таблицу ...
                if (history.DBaseIsExists())
                {
                    // The table is checked only when the database exists after
                    // CreateDBIfNotExists. Otherwise the wrapper stays not ready.
                    if (!history.FiscalHistoryTableIsExists())
                    {
                        // Лог.
                        Logs.Trace("БД истории фискальных данных не существует. Создаем новую.", TraceCategoryEnum.Critical);

                        // Создаем таблицу платежей.
                        history.CreateFiscalHistoryTable();
                    }

                    // БД платежей готова.
                    FiscalHistoryReady = true;
                }

                // И залогируем, если что то не так.
                if (!FiscalHistoryReady) Logs.Trace("Ошибка! БД истории фискальных данных не готова.", TraceCategoryEnum.Critical);
            }
            catch (System.Exception ex)
            {
                // Залогируем ошибку.
                Logs.Trace("FiscalHistoryWrapper.FiscalHistoryWrapper()", ex, TraceCategoryEnum.Critical);
            }
        }

        /// <summary>
        /// Принудительный вызов конструктора класса.
        /// </summary>
        public static void Initialize()
        {
        }

        /// <summary>
        /// Получение фискальные текст чека с историей для определенной транзакции.
        /// </summary>
        /// <param name="transaction">Номер транзакции.</param>
        /// <param name="fiscaltext">Историческую запись фискального чека.</param>
        /// <param name="qrcode">QR-код фискального чека.</param>
        /// <returns>Истина, если истоиря запись фискального чека найдена.</returns>
        public static bool GetFiscalHistoryPayment(long transaction, out string fiscaltext, out string qrcode)
        {
            // Both outputs are set first, so they hold empty strings on every path that returns
            // false.
            fiscaltext = string.Empty;
            qrcode = string.Empty;

            try
            {
                // Проверяем инициализацию.
                if (FiscalHistoryReady)
                {
                    return new FiscalHistoryProvider().GetFiscalHistory(transaction, out fiscaltext, out qrcode);
                }
            }
            catch { }

            // Reached when not ready or on any exception. Errors here are swallowed without
            // logging.
            return false;
        }

        /// <summary>
        /// Сохраняет копию фискального чека для транзакции.
        /// </summary>
        /// <param name="transaction">Номер транзакции.</param>
        /// <param name="fiscaltext">Текст фискального чека.</param>
        /// <param name="qrcode">QR-код фискального чека.</param>
        public static void SaveFiscalHistoryPayment(long transaction, string fiscaltext, string qrcode)
        {
            try
            {
                // Проверяем инициализацию.
                if (FiscalHistoryReady)
                {
                    // Replace is case-sensitive and changes every occurrence, so the stored text
                    // reads as a copy when printed again. A null fiscaltext throws inside the try,
                    // and then nothing is saved.
                    var text = fiscaltext.Replace("Кассовый чек", "Копия кассового чека");

                    new FiscalHistoryProvider().AddFiscalHistory(transaction, text, qrcode);
                }
            }
            catch { }
        }
    }
}
