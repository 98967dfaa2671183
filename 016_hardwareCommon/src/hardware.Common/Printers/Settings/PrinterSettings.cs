using System;

namespace hardware.Common.Printers.Settings
{
    [Serializable()]
    public class PrinterSettings 
    {
        public PaperSizeEnum PaperSize { get; set; }

        public int BottomEmptyLineCount { get; set; }

        public int LeftMargin { get; set; }

        public int PrintableAreaWidth { get; set; }

        /// <summary>
        /// Метод для получения отступа qr-кода в зависимости от типа принтера и настроек принтера
        /// </summary>
        public virtual int GetQRCodeOffset()
        {
            // Default QR left offset for every settings type that does not override it; the
            // factory also uses 12 when settings is null.
            return 12;
        }
	}
}
