/*
 * Settings for the AV268 printer, adding a font size and a partial-cut flag.
 */
using System;
using hardware.Common.Printers.Settings.Concrete.Types;

namespace hardware.Common.Printers.Settings.Concrete
{
    [Serializable()]
    public class Av268PrinterSettings : PrinterSettings
    {
        public Av268FontSize FontSize { get; set; }

        public bool PartialCut { get; set; }
    }
}
