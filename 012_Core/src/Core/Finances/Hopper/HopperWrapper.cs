/*
 * Gives the program a static entry point to the hopper coin counter, with every call guarded by a
 * readiness flag that the static constructor sets once. The constructor makes sure the database
 * and table exist; GetCoinsCount and AddCoins then use a fresh HopperProvider per call and swallow
 * all errors, returning 0 instead.
 */
using System;
using Helpers.Tracing;

namespace Core.Finances.Hopper
{
    public static class HopperWrapper
    {
        private static bool HopperReady { get; set; }

        /// <summary>
        /// Runs once, on first use of the class; HopperReady becomes true only if the database
        /// exists after CreateDBIfNotExists, and stays false if any step throws.
        /// </summary>
        static HopperWrapper()
        {
            try
            {
                HopperReady = false;

                var provider = new HopperProvider();
                provider.CreateDBIfNotExists();
                if (provider.DBaseIsExists())
                {
                    if (!provider.HopperTableIsExists())
                    {
                        Logs.Trace("БД хоппера не существует. Создаем новую.", TraceCategoryEnum.Financial);
                        provider.CreateHopperTable();
                    }

                    HopperReady = true;
                }

                if (!HopperReady)
                {
                    Logs.Trace("Ошибка! Количество монет в хоппере неизвестно.", TraceCategoryEnum.Financial);
                }

            }
            catch (Exception e)
            {
                Logs.Trace("HopperWrapper.HopperWrapper()", e, TraceCategoryEnum.Financial);
            }
        }

        /// <summary>
        /// Has no body, but calling it triggers the static constructor, so setup and its logging
        /// happen when the caller chooses.
        /// </summary>
        public static void Initialize()
        {
            
        }

        public static int GetCoinsCount()
        {
            try
            {
                if (HopperReady)
                {
                    var provider = new HopperProvider();
                    return provider.GetCoinsCount();
                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Adds a signed delta to the stored count and writes it back clamped at zero: with 5
        /// stored, AddCoins(-8) gives -3, stores 0 and returns 0. It also returns 0 when not ready
        /// or on error.
        /// </summary>
        public static int AddCoins(int coinsCount)
        {
            try
            {
                if (HopperReady)
                {
                    coinsCount += new HopperProvider().GetCoinsCount();

                    if (coinsCount < 0)
                    {
                        coinsCount = 0;
                    }

                    var provider = new HopperProvider();
                    provider.InsertIntoHopperTable(coinsCount);
                    return coinsCount;
                }
            }
            catch
            {
            }

            return 0;
        }
    }
}
