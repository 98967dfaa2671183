/*
 * Kinds of devices this layer handles, stored as bytes from 0.
 */
namespace hardware.Common.Enums
{
    public enum DeviceType : byte
    {
        BillAcceptor = 0,
        Printer,
        WatchDog,
        CoinSolve,
        CoinHopper,
        Dispenser,
        Cashless,
        Modem
    }
}
