/*
 * Offers static calls over the dispenser store. The static constructor makes sure the database and
 * table exist and records whether they are usable. Each later call then reads or rewrites the
 * cassette counts through a new DispenserProvider. All three count methods swallow errors and
 * return four zeros when the store is not ready or a call fails.
 */
using System;
using Helpers.Tracing;

namespace Core.Finances.Dispenser
{
    public static class DispenserWrapper
    {
        private static Boolean DispenserReady { get; set; }

        static DispenserWrapper()
        {
            try
            {
                DispenserReady = false;

                DispenserProvider provider = new DispenserProvider();
                provider.CreateDBIfNotExists();

                if (provider.DBaseIsExists())
                {
                    if (!provider.DispenserTableIsExists())
                    {
                        Logs.Trace("БД диспенсера не существует. Создаем новую.", TraceCategoryEnum.Services);
                        provider.CreateDispenserTable();
                    }

                    // Ready only when the database exists after the create attempt; an exception
                    // before this line leaves the flag false.
                    DispenserReady = true;
                }

                if (!DispenserReady)
                {
                    Logs.Trace("Ошибка! Количество купюр в диспенсере неизвестно.", TraceCategoryEnum.Services);
                }
            }
            catch (Exception ex)
            {
                Logs.Trace("DispenserWrapper.DispenserWrapper()", ex, TraceCategoryEnum.Services);
            }
        }

        /// <summary>
        /// The body is empty; calling it runs the static constructor, so the store is prepared at a
        /// chosen moment rather than on first use.
        /// </summary>
        public static void Initialize()
        {
        }

        public static int[] GetBillsCount()
        {
            try
            {
                if (DispenserReady)
                {
                    return new DispenserProvider().GetBillsCount();
                }
            }
            catch
            {
            }

            // Zeros also stand for an unknown count, so callers cannot tell an empty dispenser
            // from a failed read.
            return new int[4];
        }

        public static int[] AddBillsToCassete(int billsCount, int casseteNumber)
        {
            try
            {
                if (DispenserReady)
                {
                    DispenserProvider provider = new DispenserProvider();

                    int[] result = provider.GetBillsCount();
                    // casseteNumber is a zero-based index from 0 to 3; any other value throws, the
                    // error is swallowed and nothing is written. A negative billsCount removes
                    // bills, with a floor at zero: 2 bills plus -5 stores 0.
                    result[casseteNumber] += billsCount;

                    if (result[casseteNumber] < 0)
                    {
                        result[casseteNumber] = 0;
                    }

                    new DispenserProvider().InsertIntoDispenserTable(result);

                    return result;
                }
            }
            catch
            {
            }

            return new int[4];
        }

        public static int[] SetBillsInCassete(int billsCount, int casseteNumber)
        {
            try
            {
                if (DispenserReady)
                {
                    DispenserProvider provider = new DispenserProvider();

                    int[] result = provider.GetBillsCount();

                    // A negative target is stored as zero.
                    if (billsCount < 0)
                    {
                        billsCount = 0;
                    }

                    result[casseteNumber] = billsCount;

                    new DispenserProvider().InsertIntoDispenserTable(result);

                    return result;
                }
            }
            catch
            {
            }

            return new int[4];
        }
    }
}
