/*
 * Watchdog board models stored as a byte, with None at 0.
 */
namespace hardware.Common.Enums
{
    public enum WatchDogModel : byte
    {
        None = 0,
        OSMP
    }
}
