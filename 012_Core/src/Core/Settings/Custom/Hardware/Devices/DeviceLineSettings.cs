/*
 * Device lines: an abstract base pairing a port name with port settings, and subclasses that add a
 * model for a coin acceptor, printer, bill validator or watchdog. HardwareSettings.AddDeviceLine
 * decides where each line goes by checking its subclass.
 */
using System;
using hardware.Common.Enums;
using hardware.Common.PortSettings;

namespace Core.Settings.Custom.Hardware.Devices
{
    [Serializable]
    public class CoinSolveLine : DeviceLine
    {
        public CoinAcceptorModel Model { get; set; }
    }

    /// <summary>
    /// Abstract, so only the concrete device kinds can be created and bound.
    /// </summary>
    [Serializable]
    public abstract class DeviceLine
    {
        public string PortName { get; set; }

        public PortSettings Settings { get; set; }
    }

    [Serializable]
    public class PrinterLine : DeviceLine
    {
        public PrinterModel Model { get; set; }
    }

    [Serializable]
    public class ValidatorLine : DeviceLine
    {
        public hardware.Common.Enums.BillAcceptorModel Model { get; set; }
    }

    [Serializable]
    public class WatchDogLine : DeviceLine
    {
        public hardware.Common.Enums.WatchDogModel Model { get; set; }
    }
}
