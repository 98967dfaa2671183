using System;

namespace BellaTro.Helpers
{
    /// <summary>
    /// Время лотереи: все тиражи идут по московскому времени
    /// </summary>
    public static class TimeHelper
    {
        /// <summary>
        /// Московское время (UTC+3, без перехода на летнее время)
        /// </summary>
        public static DateTime MoscowTime(DateTime utc)
        {
            return utc.AddHours(3);
        }

        /// <summary>
        /// Секунды с 1970 года по UTC и смещение часового пояса терминала («+03:00»)
        /// </summary>
        public static long UnixTimeNow(out string tz)
        {
            var offset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
            tz = (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString(@"hh\:mm");
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
