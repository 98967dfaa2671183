/*
 * Bill dispenser models stored as a byte, with None at 0.
 */
namespace hardware.Common.Enums
{
    public enum BillDispenserModel : byte
    {
        None = 0,
        GalratixLDCM1000
    }
}
