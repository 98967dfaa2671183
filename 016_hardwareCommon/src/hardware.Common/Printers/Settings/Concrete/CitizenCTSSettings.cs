/*
 * Settings for the CitizenCTS printer, with a QR offset that depends on paper width and font.
 */
using System;
using hardware.Common.Printers.Settings.Concrete.Types;

namespace hardware.Common.Printers.Settings.Concrete
{
    [Serializable()]
    public class CitizenCTSSettings : PrinterSettings
    {
        public CitizenCTSFontSize FontSize { get; set; }

        public bool PartialCut { get; set; }

        /// <summary>
        /// Width58 paper always gives 9; otherwise FontB gives 12 and any other font gives 13.
        /// </summary>
        public override int GetQRCodeOffset()
        {
            if (this.PaperSize == PaperSizeEnum.Width58)
            {
                return 9;
            }
            return this.FontSize == CitizenCTSFontSize.FontB ? 12 : 13;
        }
    }
}
