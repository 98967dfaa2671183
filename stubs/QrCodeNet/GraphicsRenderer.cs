// Stand-in for the QrCode.Net library (Gma.QrCodeNet.Encoding.Windows.Render), which no package registry serves:
// draws a BitMatrix into an image of a fixed size with System.Drawing.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Gma.QrCodeNet.Encoding.Windows.Render
{
	public enum QuietZoneModules
	{
		Zero = 0,
		Two = 2,
		Four = 4
	}

	/// <summary>
	/// Image of codeSize × codeSize pixels; each module takes as many whole pixels as fit.
	/// </summary>
	public class FixedCodeSize
	{
		public FixedCodeSize(int codeSize, QuietZoneModules quietZone)
		{
			CodeSize = codeSize;
			QuietZone = (int)quietZone;
		}

		public int CodeSize { get; private set; }

		public int QuietZone { get; private set; }
	}

	public class GraphicsRenderer
	{
		private readonly FixedCodeSize size;
		private readonly Brush darkBrush;
		private readonly Brush lightBrush;

		public GraphicsRenderer(FixedCodeSize size, Brush darkBrush, Brush lightBrush)
		{
			this.size = size;
			this.darkBrush = darkBrush;
			this.lightBrush = lightBrush;
		}

		public void WriteToStream(BitMatrix matrix, ImageFormat format, Stream stream)
		{
			int modules = matrix.Width + 2 * size.QuietZone;
			int pixels = size.CodeSize / modules;
			int offset = (size.CodeSize - pixels * modules) / 2 + size.QuietZone * pixels;
			using (var bitmap = new Bitmap(size.CodeSize, size.CodeSize))
			{
				using (var graphics = Graphics.FromImage(bitmap))
				{
					graphics.FillRectangle(lightBrush, 0, 0, size.CodeSize, size.CodeSize);
					for (int row = 0; row < matrix.Width; row++)
						for (int col = 0; col < matrix.Width; col++)
							if (matrix.InternalArray[row, col])
								graphics.FillRectangle(darkBrush, offset + col * pixels, offset + row * pixels, pixels, pixels);
				}
				bitmap.Save(stream, format);
			}
		}
	}
}
