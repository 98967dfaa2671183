/*
 * Renders text as a QR code image. Both methods share fixed settings: error correction level Q, a
 * 180-pixel size with no quiet zone, and PNG format. Each method encodes the content, renders the
 * matrix as PNG into a memory stream and decodes that into a System.Drawing.Bitmap. One method
 * returns a WPF BitmapImage; the other saves a file and returns its path.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using Bitmap = System.Drawing.Bitmap;
using Gma.QrCodeNet.Encoding;
using Gma.QrCodeNet.Encoding.Windows.Render;

namespace ui.advert.NormeVo.Helpers
{
    public static class LotteryQrCode
    {
        private static readonly FixedCodeSize FCS = new FixedCodeSize(180, QuietZoneModules.Zero);
        private static readonly ImageFormat IMF = ImageFormat.Png;
        private static readonly ErrorCorrectionLevel ECL = ErrorCorrectionLevel.Q;

        public static BitmapImage QrImageBitmap(string content)
        {
            // Any exception while encoding, rendering or decoding is caught and returned as null.
            try
            {
                var encoder = new QrEncoder(ECL);
                QrCode qrCode;
                encoder.TryEncode(content, out qrCode);

                var render = new GraphicsRenderer(FCS, System.Drawing.Brushes.Black, System.Drawing.Brushes.White);

                var ms = new MemoryStream();
                render.WriteToStream(qrCode.Matrix, IMF, ms);
                ms.Seek(0, SeekOrigin.Begin);

                var image = new Bitmap(ms);
                image.Save(ms, IMF);

                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                // Rewinds again so the BitmapImage reads the stream from its first byte.
                ms.Seek(0, SeekOrigin.Begin);
                bitmap.StreamSource = ms;
                bitmap.EndInit();
               
                return bitmap;
            }
            catch
            {
                return null;
            }
            
        }
        public static string QrImageFile(string content)
        {
            try
            {
                // Each call gets a new GUID name under a qr folder in the current directory, so
                // repeated calls do not reuse a file name. Any exception, including a failed save,
                // returns an empty string.
                var name = string.Format(@"{0}\qr\{1}.png", System.Environment.CurrentDirectory, System.Guid.NewGuid().ToString());

                var encoder = new QrEncoder(ECL);
                QrCode qrCode;
                encoder.TryEncode(content, out qrCode);

                var render = new GraphicsRenderer(FCS, System.Drawing.Brushes.Black, System.Drawing.Brushes.White);

                var ms = new MemoryStream();
                render.WriteToStream(qrCode.Matrix, IMF, ms);
                ms.Seek(0, SeekOrigin.Begin);

                var image = new Bitmap(ms);
                image.Save(name, IMF);

                return name;
            }
            catch
            {
                return string.Empty;
            }

        }

    }
}
