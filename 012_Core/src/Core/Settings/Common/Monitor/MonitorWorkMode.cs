/*
 * Monitor runs always (zero) or by a time schedule.
 */
namespace Core.Settings.Common.Monitor {
    public enum MonitorWorkMode {
        AlwaysOn,
        ByTime
    }
}
