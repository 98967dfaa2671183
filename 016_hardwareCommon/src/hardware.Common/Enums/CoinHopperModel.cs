/*
 * Coin hopper models stored as a byte, with None at 0.
 */
namespace hardware.Common.Enums
{
    public enum CoinHopperModel : byte
    {
        None = 0,
        CubeMkIICCTalk,
        CubeMkIIPulse,
        SA595LC
    }
}
