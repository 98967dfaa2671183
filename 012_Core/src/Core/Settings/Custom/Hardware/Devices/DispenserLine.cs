/*
 * Device line for a bill dispenser that adds its model and one nominal per cassette.
 */
using System;

namespace Core.Settings.Custom.Hardware.Devices
{
    [Serializable]
    public class DispenserLine : DeviceLine
    {
        public hardware.Common.Enums.BillDispenserModel Model { get; set; }
        public Int32[] CassetesNominals { get; set; }
    }
}
