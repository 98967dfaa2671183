/*
 * Settings for Star printers, with font size, partial cut and a font-dependent QR offset.
 */
using System;
using hardware.Common.Printers.Settings.Concrete.Types;

namespace hardware.Common.Printers.Settings.Concrete
{
    [Serializable()]
    public class StarSettings : PrinterSettings
    {
        public StarFontSize FontSize { get; set; }

        public bool PartialCut { get; set; }

        /// <summary>
        /// FontB gives 11 and any other font gives 10.
        /// </summary>
        public override int GetQRCodeOffset()
        {
            return this.FontSize == StarFontSize.FontB ? 11 : 10;
        }
    }
}
