/*
 * Static front for IncompleteProvider that prepares the database once, in the static constructor,
 * and gates every later operation on whether that preparation succeeded. Each public method
 * creates a fresh provider, logs and swallows exceptions, and does nothing or returns false while
 * the database is not ready. Calling Initialize makes the preparation and its logging happen at a
 * chosen moment instead of at first use.
 */
using Helpers.Tracing;

namespace Core.Finances.Incomplete
{
    public static class IncompleteWrapper
    {
        /// <summary>
        /// Becomes true only after the table has been found or created. It stays false if the
        /// database is missing or any step throws.
        /// </summary>
        private static bool IncompleteReady { get; set; }

        static IncompleteWrapper()
        {
            try
            {
                #region Подготовка БД для незавершенных платежей

                IncompleteReady = false;

                IncompleteProvider incompleteProvider = new IncompleteProvider();

                // If the database still does not exist after this call, IncompleteReady stays
                // false and the error below is logged.
                incompleteProvider.CreateDBIfNotExists();

                if (incompleteProvider.DBaseIsExists())
                {
                    if (!incompleteProvider.IncompleteTableIsExists())
                    {
                        // Creating the table is logged at ERROR level even though the situation is
                        // recovered right here.
                        Logs.Trace("БД незавершенных платежей не существует. Создаем новую.", TraceCategoryEnum.ERROR);

                        incompleteProvider.CreateIncompleteTable();
                    }

                    IncompleteReady = true;
                }

                if (!IncompleteReady)
                {
                    Logs.Trace("Ошибка! БД для незавершенных платежей не готова.", TraceCategoryEnum.ERROR);
                }


                #endregion
            }
            catch (System.Exception e)
            {
                Logs.Trace("IncompleteWrapper.IncompleteWrapper()", e, TraceCategoryEnum.ERROR);
            }
        }

        /// <summary>
        /// The body is empty. Calling it only triggers the static constructor.
        /// </summary>
        public static void Initialize()
        { }

        public static bool GetIncompletePayment(out string provider, out string account, out decimal amount, out decimal coinSum, out decimal cashlessSum)
        {
            // Assigned before the try block so the out values are defined when the database is not
            // ready or the read throws.
            provider = account = string.Empty;
            amount = coinSum = cashlessSum = 0.00M;
           
            try
            {
                if (IncompleteReady)
                {
                    // The provider's read also deletes the stored record.
                    return new IncompleteProvider().GetIncomplete(out provider, out account, out amount, out coinSum, out cashlessSum);
                }
            }
            catch (System.Exception e)
            {
                Logs.Trace("IncompleteWrapper.GetIncompletePayment()", e, TraceCategoryEnum.ERROR);
            }

            return false;
        }

        public static void SaveIncompletePayment(string provider, string account, decimal amount, decimal coinSum, decimal cashlessSum)
        {
            try
            {
                if (IncompleteReady)
                {
                    // A save replaces any earlier record. When the database is not ready, nothing
                    // is stored and nothing is logged.
                    new IncompleteProvider().SetIncomplete(provider, account, amount, coinSum, cashlessSum);
                }
            }
            catch (System.Exception e)
            {
                Logs.Trace("IncompleteWrapper.SaveIncompletePayment()", e, TraceCategoryEnum.ERROR);
            }
        }

        public static void ClearIncompletePayment()
        {
            try
            {
                if (IncompleteReady)
                {
                    new IncompleteProvider().ClearIncomplete();
                }
            }
            catch (System.Exception e)
            {
                Logs.Trace("IncompleteWrapper.ClearIncompletePayment()", e, TraceCategoryEnum.ERROR);
            }
        }
    }
}
