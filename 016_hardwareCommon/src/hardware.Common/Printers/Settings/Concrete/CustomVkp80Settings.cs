/*
 * Settings for the CustomVkp80 printer, adding font size and receipt retract and reject options.
 */
using System;
using hardware.Common.Printers.Settings.Concrete.Types;

namespace hardware.Common.Printers.Settings.Concrete
{
    [Serializable()]
    public class CustomVkp80Settings : PrinterSettings
    {
        public CustomVkp80FontSize FontSize { get; set; }

        public int RetractTimeout { get; set; }

        public bool RetractReceipt { get; set; }

        public bool RejectReceipt { get; set; }

        /// <summary>
        /// Fixed at 13 whatever the font or paper, compared with 12 in the base class.
        /// </summary>
        public override int GetQRCodeOffset()
        {
            return 13;
        }
	}
}
