using System;
using hardware.Common.Printers.Settings.Concrete.Types;

namespace hardware.Common.Printers.Settings.Concrete
{
    /// <summary>
    /// Settings for the CitizenPPU printer, adding only a font size.
    /// </summary>
    [Serializable()]
    public class CitizenPPUSettings : PrinterSettings
    {
        public CitizenPPUFontSize FontSize { get; set; }
    }
}
