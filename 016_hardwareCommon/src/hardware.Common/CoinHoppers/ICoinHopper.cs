/*
 * Contract for a coin hopper driver exposing its model, name, coin Nominal and IsEmpty, with Init
 * and ReturnCoins.
 */
using System;
using hardware.Common.Enums;

namespace hardware.Common.CoinHoppers
{
    public interface ICoinHopper : IDisposable
    {
        CoinHopperModel HopperModel { get; }
        string HopperName { get; }
        bool Init();
        int ReturnCoins(int coinsCount);
        int Nominal { get; }
        bool IsEmpty { get; }
    }
}
