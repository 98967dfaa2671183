/*
 * Printer status values returned by each IPrinter operation, with Regular at 0 for normal.
 */
namespace hardware.Common.Printers
{
    public enum PrinterStateEnum
	{
        Regular = 0,
        UnitDisabled,
        NoPaper,
        PaperNearEnd,
        PaperJammed,
        PrintError,
        InitError,
        CowerOpened,
        CutterError,
        HardwareError,
        UnknownError,
        Busy
	}
}
