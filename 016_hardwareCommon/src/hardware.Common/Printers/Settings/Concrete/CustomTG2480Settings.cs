/*
 * Settings for the CustomTG2480 printer, adding only a font size.
 */
using System;
using hardware.Common.Printers.Settings.Concrete.Types;

namespace hardware.Common.Printers.Settings.Concrete
{
    [Serializable()]
    public class CustomTG2480Settings : PrinterSettings
    {
        public CustomTG2480FontSize FontSize { get; set; }
    }
}
