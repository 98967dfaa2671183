namespace Core.Control.Commands
{
    using System;

    /// <summary>
    /// Класс содержит данные об интервале и времени последнего запуска
    /// </summary>
    public class Schedule
    {
        /// <summary>
        /// Время последней выгрузки
        /// </summary>
        public DateTime? LastCheckUpTime { get; private set; }

        /// <summary>
        /// Временной интервал запуска
        /// </summary>
        public TimeSpan Interval { get; private set; }

        /// <summary>
        /// Функция проверки возможности запуска
        /// </summary>
        public Func<bool> Function { get; private set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="interval">Временной интервал запуска</param>
        public Schedule(TimeSpan interval)
            : this(interval, null)
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="interval">Временной интервал запуска</param>
        /// <param name="func">Функция проверки возможности запуска</param>
        public Schedule(TimeSpan interval, Func<bool> func)
        {
            // LastCheckUpTime stays null until the first SetLastCheckUpTime call, and
            // CommandScheduler treats null as due at once.
            Interval = interval;
            Function = func;
        }

        /// <summary>
        /// Постановка текущего времени как последнего обновления коллекции платежей
        /// </summary>
        public void SetLastCheckUpTime()
        {
            // Uses local DateTime.Now, so a change of the system clock shifts the next due time
            // accordingly.
            LastCheckUpTime = DateTime.Now;
        }
    }
}
