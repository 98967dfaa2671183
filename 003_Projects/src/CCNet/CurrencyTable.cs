/*
 * Translates one-byte currency codes into nominal values, kept in separate bill and coin tables.
 * The static constructor sets default tables, and ChangeCurrencyTable can replace both from a
 * code-to-value map. GetNominal looks a code up in the bill table first, then in the coin table.
 */
using System.Collections.Generic;
using System.Linq;
using Helpers.Tracing;

namespace CCNet
{
    internal static class CurrencyTable
    {
        /// <summary>
        /// Купюры
        /// </summary>
        private static Dictionary<byte, int> Bills { get; set; }

        /// <summary>
        /// Монеты
        /// </summary>
        private static Dictionary<byte, int> Coins { get; set; }

        static CurrencyTable()
        {
            Bills = new Dictionary<byte, int>
            {
                // default values
                { 0x02, 10   },
                { 0x03, 50   },
                { 0x04, 100  },
                { 0x0C, 200  },
                { 0x05, 500  },
                { 0x06, 1000 },
                { 0x0D, 2000 },
                { 0x07, 5000 }
            };

            Coins = new Dictionary<byte, int>
            {
                { 0x08, 1  },
                { 0x09, 2  },
                { 0x0A, 5  },
                { 0x0B, 10 }    // не менять расположение значения, т.к. при подключении будет определятся: монеты это или купюры
            };
        }
        public static void ChangeCurrencyTable(Dictionary<byte, int> data)
        {
            try
            {
                // Zero and negative values are dropped, and entries are sorted by code, so the tie
                // rule below depends on code order.
                data = data.Where(obj => obj.Value > 0).OrderBy(obj => obj.Key).ToDictionary(obj => obj.Key, obj => obj.Value);
                Dictionary<byte, int> bills = new Dictionary<byte, int>();
                Dictionary<byte, int> coins = new Dictionary<byte, int>();
                foreach (var item in data)
                {
                    // Values below 10 are coins and values above 10 are bills. A value of exactly
                    // 10 counts as a coin only if a smaller code already produced a coin. For
                    // example, {0x08:1, 0x0B:10} puts both entries in coins, while {0x02:10,
                    // 0x08:1} puts the 10 in bills.
                    if (item.Value < 10 || (item.Value == 10 && coins.Count > 0))
                    {
                        coins.Add(item.Key, item.Value);   // монеты
                    }
                    if (item.Value > 10 || (item.Value == 10 && coins.Count == 0))
                    {
                        bills.Add(item.Key, item.Value);   // купюры
                    }
                }
                //если список не пуст
                if (bills.Count > 0 || coins.Count > 0)
                {
                    // Both tables are replaced together, and only when at least one entry survived
                    // filtering. If none did, the previous tables stay in use.
                    Coins = coins;
                    Bills = bills;
                    Helpers.Tracing.Logs.Trace(string.Format("Номиналы получены от купюроприемника.\r\nКупюры: [{0}]\r\nМонеты: [{1}]",
                        string.Join(", ", Bills.Select(kv => "[" + kv.Key + ", " + kv.Value + "]").ToArray()),
                        string.Join(", ", Coins.Select(kv => "[" + kv.Key + ", " + kv.Value + "]").ToArray())),
                        TraceCategoryEnum.CCNet);
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns 0 with isCoin false for an unknown code. A code present in both tables is read
        /// as a bill.
        /// </summary>
        public static int GetNominal(byte currencyCode, out bool isCoin)
        {
            isCoin = false;
            if (Bills.ContainsKey(currencyCode))
            {
                return Bills[currencyCode];
            }
            else if (Coins.ContainsKey(currencyCode))
            {
                isCoin = true;
                return Coins[currencyCode];
            }
            return 0;
        }
    }
}
