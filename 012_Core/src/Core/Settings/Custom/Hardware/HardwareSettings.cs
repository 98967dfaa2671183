/*
 * Holds at most one configured line per device kind and keeps two devices from sharing a port.
 * AddDeviceLine skips lines without settings or a port, except Windows printers. It throws
 * DeviceBindExeption for a port already taken, records the port, then assigns the line to the
 * property of its type. The port list is never cleared, so adding a second line of the same kind
 * replaces the first while the first one's port stays taken. IsValid always returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Settings.Custom.Hardware.Devices;

namespace Core.Settings.Custom.Hardware
{
    /// <summary>
    /// Thrown by AddDeviceLine when a port is already bound.
    /// </summary>
    public class DeviceBindExeption : Exception
    {
        public DeviceBindExeption(string msg)
            : base(msg)
        { }
    }

    [Serializable]
    public class HardwareSettings : IAutoValidate
    {
        /// <summary>
        /// Ports bound so far on this instance; only AddDeviceLine adds to it.
        /// </summary>
        private List<string> UsedComPorts { get; set; }

        public HardwareSettings()
        {
            UsedComPorts = new List<string>();
        }

        public ValidatorLine Validator { get; internal set; }

        public PrinterLine Printer { get; internal set; }

        public CoinSolveLine CoinSolve { get; internal set; }

        public WatchDogLine WatchDog { get; internal set; }

        public CoinHopperLine CoinHopper { get; internal set; }

        public DispenserLine Dispenser { get; internal set; }

        public CashlessLine Cashless { get; internal set; }

        public void AddDeviceLine(DeviceLine device)
        {
            // A line with null settings or an empty port is ignored, unless it is a
            // WindowsPrinter, which carries on to the checks below.
            if (device.Settings == null || String.IsNullOrEmpty(device.PortName))
            {
                // Если это принтер без порта, то все равно добавляем
                if (!(device is PrinterLine) || ((PrinterLine)device).Model != hardware.Common.Enums.PrinterModel.WindowsPrinter)
                    return;
            }

            // Matching is case-sensitive, so "COM1" and "com1" count as different ports. A
            // portless Windows printer takes its empty or null port as well, so a second one
            // throws.
            if (UsedComPorts.Contains(device.PortName))
                throw new DeviceBindExeption("Порт уже используется");

            // The port is recorded before the type checks, so a line of any DeviceLine type not
            // handled below takes up its port without being stored.
            UsedComPorts.Add(device.PortName);

            // Each known subclass is handled by its own branch, which assigns the line and
            // returns.
            if (device is ValidatorLine)
            {
                Validator = (ValidatorLine)device;
                return;
            }

            if (device is PrinterLine)
            {
                Printer = (PrinterLine)device;
                return;
            }

            if (device is CoinSolveLine)
            {
                CoinSolve = (CoinSolveLine)device;
                return;
            }

            if (device is WatchDogLine)
            {
                WatchDog = (WatchDogLine)device;
                return;
            }

            if (device is CoinHopperLine)
            {
                CoinHopper = (CoinHopperLine)device;
                return;
            }

            if (device is DispenserLine)
            {
                Dispenser = (DispenserLine)device;
                return;
            }

            if (device is CashlessLine)
            {
                Cashless = (CashlessLine)device;
            }
        }

        public bool IsValid
        {
            get { return true; }
        }
    }
}
