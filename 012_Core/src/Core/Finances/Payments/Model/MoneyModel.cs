/*
 * Counts inserted coins and banknotes by money type and nominal, and sums them. Add only ever
 * increments a count, and each sum multiplies a nominal by its count, so amounts come out in the
 * units of the nominals.
 */
using System.Collections.Generic;

namespace Core.Finances.Payments.Model
{
    public class MoneySet
    {
        /// <summary>
        /// The outer key is the money type; the inner dictionary maps a nominal to how many pieces
        /// of it were added.
        /// </summary>
        private Dictionary<MoneyTypeEnum, Dictionary<int, int>> Set { get; set; }

        /// <summary>
        /// Суммарное количество денег
        /// </summary>
        public int TotalSum
        {
            // Sums over every type: coins {10: 3} and banknotes {100: 2} give 10*3 + 100*2 = 230.
            get
            {
                int sum = 0;

                foreach (var moneyType in Set.Keys)
                {
                    var nominals = Set[moneyType];
                    foreach (var nominal in nominals.Keys)
                    {
                        sum += nominal * nominals[nominal];
                    }
                }

                return sum;
            }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public MoneySet()
        {
            Set = new Dictionary<MoneyTypeEnum, Dictionary<int, int>>();
        }

        /// <summary>
        /// Добавление монеты или купюры
        /// </summary>
        /// <param name="type">Тип</param>
        /// <param name="nominal">Номинал</param>
        public void Add(MoneyTypeEnum type, int nominal)
        {
            // The first piece of a type creates its inner dictionary, so a type never added has no
            // entry and reads as 0 in the getters below.
            if (!Set.ContainsKey(type))
            {
                Set.Add(type, new Dictionary<int, int>());
            }

            var nominals = Set[type];
            if (nominals.ContainsKey(nominal))
            {
                nominals[nominal]++;
            }
            else
            {
                nominals.Add(nominal, 1);
            }
        }

        /// <summary>
        /// Получить сумму по валюте
        /// </summary>
        /// <param name="type">Валюта</param>
        /// <returns>Сумма</returns>
        public int GetMoneyTypeSum(MoneyTypeEnum type)
        {
            // The same sum as TotalSum restricted to one type; an unknown type gives 0.
            int sum = 0;

            if (Set.ContainsKey(type))
            {
                var nominals = Set[type];
                foreach (var nominal in nominals.Keys)
                {
                    sum += nominal*nominals[nominal];
                }
            }

            return sum;
        }

        /// <summary>
        /// Получить количество монет/купюр заданного номинала
        /// </summary>
        /// <param name="type">Тип</param>
        /// <param name="nominal">Номинал</param>
        /// <returns>Количество</returns>
        public int GetMoneyCount(MoneyTypeEnum type, int nominal)
        {
            // Returns 0 both for an unknown type and for an unknown nominal.
            if (Set.ContainsKey(type))
            {
                var nominals = Set[type];
                if (nominals.ContainsKey(nominal))
                {
                    return nominals[nominal];
                }
            }

            return 0;
        }
    }
}
