/*
 * Coin acceptor models stored as a byte, with None at 0.
 */
namespace hardware.Common.Enums
{
    public enum CoinAcceptorModel : byte
    {
        None = 0,
        NRI13,
        Microcoin,
        SCA1,
        ICT,
    }
}
