/*
 * Settings for the Epson printer, adding only a font size.
 */
using System;
using hardware.Common.Printers.Settings.Concrete.Types;

namespace hardware.Common.Printers.Settings.Concrete
{
    [Serializable()]
    public class EpsonPrinterSettings : PrinterSettings
    {
        public EpsonFontSize FontSize { get; set; }
    }
}
