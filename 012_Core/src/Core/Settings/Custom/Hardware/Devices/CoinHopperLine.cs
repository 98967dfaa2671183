/*
 * Device line for a coin hopper that adds its model and its coin nominal.
 */
using System;

namespace Core.Settings.Custom.Hardware.Devices
{
    [Serializable]
    public class CoinHopperLine : DeviceLine
    {
        public hardware.Common.Enums.CoinHopperModel Model { get; set; }
        public int CoinNominal { get; set; }
    }
}
