/*
 * Bill acceptor models stored as a byte, with None at 0.
 */
namespace hardware.Common.Enums
{
    public enum BillAcceptorModel : byte
    {
        None = 0,
        CCNet
    }
}
