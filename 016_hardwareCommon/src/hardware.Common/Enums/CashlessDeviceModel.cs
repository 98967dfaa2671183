/*
 * Cashless device models stored as a byte, with None at 0.
 */
namespace hardware.Common.Enums
{
    public enum CashlessDeviceModel : byte
    {
        None = 0,
        KitPos
    }
}
