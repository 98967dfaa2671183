/*
 * QR image a printer receives, with width, height and raw bytes.
 */
namespace hardware.Common.QRCode
{
    public interface IQrData
    {
        int Width { get; }
        int Height { get; }
        byte[] QrData { get; } 
    }
}
