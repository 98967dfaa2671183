/*
 * Barcode symbologies a printer can be asked to print, with EAN13 at 0.
 */
namespace hardware.Common.Printers
{
    public enum BarcodeTypeEnum
    {
        EAN13 = 0,
        CODE128 
    }
}
