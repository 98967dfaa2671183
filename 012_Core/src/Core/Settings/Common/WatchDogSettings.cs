/*
 * Watchdog settings whose modem reset interval defaults to 10 minutes; IsValid rejects intervals
 * under 3, so 2 fails and 3 passes.
 */
using System;

namespace Core.Settings.Common
{
    [Serializable]
    public class WatchDogSettings : IAutoValidate
    {
        public WatchDogSettings()
        {
            ResetModemMinutes = 10;
        }

        public bool IsTurnedOn { get; set; }

        public int ResetModemMinutes { get; set; }

        public bool IsValid
        {
            get { return ResetModemMinutes >= 3; }
        }
    }
}
