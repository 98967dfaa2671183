/*
 * Counts bill validator attempts and successes per calendar day over a short rolling window and
 * turns them into a percentage. ValidatorEfficiency keeps one counter per day in a queue; it adds
 * a counter when the date changes and drops the oldest once the queue reaches its size limit.
 * ValidatorEfficiencyFacade loads the queue once through Serializer<ValidatorEfficiency> and
 * writes it back after every tenth recorded event. It reports efficiency only when more than 30
 * successes exist in the window. The two recording methods log errors instead of throwing them.
 */
namespace Core.Statistic.ValidatorEfficiency
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections;
    using Helpers.Tracing;
    using Core.Store;

    /// <summary>
    /// Serializable, so the whole queue, including each day's date, is stored as a single object.
    /// </summary>
    [Serializable]
    internal class ValidatorEfficiency
    {
        //------------------------------------------------------------------------------------------------ Поля
        /// <summary> Размер каталога
        private const int SIZE = 8;

        //------------------------------------------------------------------------------------------------ Свойства
        private Queue<ValidatorEfficiencyCounter> Objects { get; set; }

        //------------------------------------------------------------------------------------------------ Конструктор
        public ValidatorEfficiency()
        {
            Objects = new Queue<ValidatorEfficiencyCounter>();
        }

        //------------------------------------------------------------------------------------------------ Методы
        public void AddToAttempts()
        {
            // An empty queue gets a counter for today, so the last-element lookup below always
            // finds an item.
            if (Objects.Count == 0)
            {
                Objects.Enqueue(new ValidatorEfficiencyCounter());
            }

            // ToArray copies the queue in dequeue order, so the final element is the newest day.
            var last_item = Objects.ToArray()[Objects.Count - 1];
            // Counters are reference objects, so incrementing the array element updates the
            // counter still in the queue.
            if (DateTime.Today == last_item.Day)
            {
                last_item.Attempts++;
            }
            else
            {
                // A new day starts with this event already counted. Days with no events get no
                // counter. Removal happens once the count reaches SIZE, so the queue holds at most
                // SIZE - 1 days: with 7 stored, adding an eighth makes 8 and the oldest is
                // removed.
                Objects.Enqueue(new ValidatorEfficiencyCounter {Attempts = 1});
                if (Objects.Count == SIZE)
                {
                    Objects.Dequeue();
                }
            }
        }

        public void AddToSuccessAttempts()
        {
            // Follows the same day-rollover logic as AddToAttempts but counts successes.
            if (Objects.Count == 0)
            {
                Objects.Enqueue(new ValidatorEfficiencyCounter());
            }

            var last_item = Objects.ToArray()[Objects.Count - 1];
            if (DateTime.Today == last_item.Day)
            {
                last_item.SuccessAttempts++;
            }
            else
            {
                Objects.Enqueue(new ValidatorEfficiencyCounter {SuccessAttempts = 1});
                if (Objects.Count == SIZE)
                {
                    Objects.Dequeue();
                }
            }
        }

        public int Total
        {
            get
            {
                int result = 0;
                // Sums only the successes across the stored days; the facade compares this total
                // with its threshold.
                ValidatorEfficiencyCounter[] item = Objects.ToArray();
                for (int i = 0; i < item.Length; i++)
                {
                    result += item[i].SuccessAttempts;
                }
                return result;
            }
        }

        public double Efficiency
        {
            //! Calculate efficiency
            get
            {
                int all = 0;
                int success = 0;

                ValidatorEfficiencyCounter[] item = Objects.ToArray();
                for (int i = 0; i < item.Length; i++)
                {
                    all += item[i].Attempts;
                    success += item[i].SuccessAttempts;
                }

                // The zero check avoids division by zero, and 1.0 forces floating-point division.
                // For example, 40 attempts and 35 successes give 35 / 75 * 100, about 46.67.
                return all + success == 0 ? 0 : success / (1.0 * all + success) * 100;
            }
        }
    }

    [Serializable]
    internal class ValidatorEfficiencyCounter
    {
        //------------------------------------------------------------------------------------------------ Свойства
        public int Attempts { get; set; }
        public int SuccessAttempts { get; set; }
        public DateTime Day { get; set; }

        //------------------------------------------------------------------------------------------------ Конструктор
        //! Constructor
        public ValidatorEfficiencyCounter()
        {
            // DateTime.Today carries only the date at midnight, so comparing Day with it compares
            // calendar days.
            Day = DateTime.Today;
        }
    }

    public static class ValidatorEfficiencyFacade
    {
        //------------------------------------------------------------------------------------------------ Свойства
        /// <summary> Экземпляр класса для работы со статистикой
        private static ValidatorEfficiency Instance { get; set; }

        /// <summary> Счетчик
        private static int Counter { get; set; }

        //------------------------------------------------------------------------------------------------ Конструктор
        static ValidatorEfficiencyFacade()
        {
            //. Десериализация
            try
            {
                // A missing or unreadable file is only logged; Instance then stays the empty
                // object that the serializer's static constructor created.
                Serializer<ValidatorEfficiency>.Deserialize();
            }
            catch (Exception ex)
            {
                Logs.Trace("ValidatorEfficiencyFacade.ValidatorEfficiencyFacade()", ex, TraceCategoryEnum.ErrorLog);
            }

            // From here the facade and the serializer hold the same object, so Serialize writes
            // what the facade has recorded.
            Instance = Serializer<ValidatorEfficiency>.Instance;
        }

        //------------------------------------------------------------------------------------------------ Методы
        /// <summary> Увеличить счетчик
        private static void IncCounter()
        {
            // Counter lives only in memory and starts from zero in each process; the 10th, 20th
            // and every later tenth event write the queue to disk.
            Counter++;
            if (Counter%10 == 0)
            {
                try
                {
                    Serializer<ValidatorEfficiency>.Serialize();
                }
                catch (Exception ex)
                {
                    Logs.Trace("ValidatorEfficiencyFacade.IncCounter()", ex, TraceCategoryEnum.ErrorLog);
                }
            }
        }

        public static void AddToAttempts()
        {
            try
            {
                Instance.AddToAttempts();
                IncCounter();
            }
            catch (Exception ex)
            {
                Logs.Trace("ValidatorEfficiencyFacade.AddToAttempts()", ex, TraceCategoryEnum.ErrorLog);
            }
        }

        public static void AddToSuccessAttempts()
        {
            try
            {
                Instance.AddToSuccessAttempts();
                IncCounter();
            }
            catch (Exception ex)
            {
                Logs.Trace("ValidatorEfficiencyFacade.AddToSuccessAttempts()", ex, TraceCategoryEnum.ErrorLog);
            }
        }

        public static double Efficiency
        {
            get
            {
                // With 30 or fewer successes in the window the result is 0, whatever the ratio is.
                if (!ExistsStatistic)
                {
                    return 0;
                }

                return Instance.Efficiency;
            }
        }

        public static bool ExistsStatistic
        {
            // The comparison is strict, so exactly 30 successes still counts as having no
            // statistics.
            get { return Instance.Total > 30; }
        }
    }
}
