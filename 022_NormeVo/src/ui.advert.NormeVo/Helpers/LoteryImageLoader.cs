/*
 * Loads a picture from an images folder under the process's current directory into a WPF Image
 * control and then applies the requested visibility. The grayscale path first decodes the file at
 * reduced size and then converts it to a gray pixel format. Visibility is set last, so if anything
 * throws before it, visibility stays as it was and the error is swallowed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ui.advert.NormeVo.Helpers
{
    static class LoteryImageLoader
    {
        /// <summary>
        /// Built once from the current directory at type initialization; callers append relative
        /// names such as "button//Logo.png".
        /// </summary>
        static readonly string path = $"{Environment.CurrentDirectory}//content//images//normevo//";

        internal static void SetImage(Image image, string imageName, Visibility visibility = Visibility.Visible, bool grayScale = false)
        {
            try
            {
                if (grayScale)
                {
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri(path + imageName);
                    // Only the width is given, so the decoder scales height to keep the aspect
                    // ratio, which keeps the later format conversion small.
                    bitmap.DecodePixelWidth = 200;
                    bitmap.EndInit();

                    var formatBitmap = new FormatConvertedBitmap();
                    formatBitmap.BeginInit();
                    formatBitmap.Source = bitmap;
                    formatBitmap.DestinationFormat = System.Windows.Media.PixelFormats.Gray32Float;
                    formatBitmap.EndInit();

                    image.Source = formatBitmap;
                }
                else
                    image.Source = new BitmapImage(new Uri(path + imageName));

                image.Visibility = visibility;
            }
            catch
            { }
        }
    }
}
