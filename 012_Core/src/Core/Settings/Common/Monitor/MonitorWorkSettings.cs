/*
 * Serializable monitor mode with two hour-and-minute pairs, Up and To. IsValid always returns
 * true, so no range is checked.
 */
using System;
namespace Core.Settings.Common.Monitor
{
	[Serializable]
	public class MonitorWorkSettings : IAutoValidate
	{

        public MonitorWorkMode WorkMode { get; set; }

        public int UpHours { get; set; }

        public int UpMinutes { get; set; }

        public int ToHours { get; set; }

        public int ToMinutes { get; set; }

        public bool IsValid
        {
            get { return true; }
        }
	}
}
