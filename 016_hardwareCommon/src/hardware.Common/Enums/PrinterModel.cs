/*
 * Printer models as byte values. None is 0, WindowsPrinter is 1, and the rest follow in declared
 * order.
 */
namespace hardware.Common.Enums
{
    public enum PrinterModel : byte
    {
        None = 0,
        WindowsPrinter = 1,
        AV268,
        CitizenCST2000,
        CitizenPPU700,
        CustomTG2480,
        CustomVKP80,
        Star,
        StarEscPos,
        EpsonEUT422,
        TerminalFA
    }
}
