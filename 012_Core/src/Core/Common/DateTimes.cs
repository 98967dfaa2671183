using System;

namespace Core.Common
{
    /// <summary>
    /// Отметки времени приложения
    /// </summary>
    public class DateTimes
    {
        public DateTime LaunchTime { get; set; }

        public DateTime LastPingTime { get; set; }

        public DateTime LastAcceptedMoneyTime { get; set; }

        public DateTime LastOutputBalanceInLog { get; set; }
    }
}
