// Stand-in for the QrCode.Net library (Gma.QrCodeNet.Encoding), which no package registry serves:
// only the members that the project calls. The encoding itself is handed on to QRCoder.
using QRCoder;

namespace Gma.QrCodeNet.Encoding
{
	public enum ErrorCorrectionLevel
	{
		L,
		M,
		Q,
		H
	}

	/// <summary>
	/// Modules of a QR code without its quiet zone; true is a dark module.
	/// </summary>
	public class BitMatrix
	{
		public BitMatrix(bool[,] internalArray)
		{
			InternalArray = internalArray;
		}

		public bool[,] InternalArray { get; private set; }

		public int Width
		{
			get { return InternalArray.GetLength(0); }
		}
	}

	public class QrCode
	{
		public BitMatrix Matrix { get; internal set; }
	}

	public class QrEncoder
	{
		/// <summary>
		/// QRCoder draws a quiet zone of 4 modules on each side; QrCode.Net's matrix has none.
		/// </summary>
		private const int QuietZone = 4;

		private readonly ErrorCorrectionLevel level;

		public QrEncoder(ErrorCorrectionLevel level)
		{
			this.level = level;
		}

		public QrCode Encode(string content)
		{
			using (var generator = new QRCodeGenerator())
			{
				var rows = generator.CreateQrCode(content, (QRCodeGenerator.ECCLevel)level).ModuleMatrix;
				int width = rows.Count - 2 * QuietZone;
				var matrix = new bool[width, width];
				for (int row = 0; row < width; row++)
					for (int col = 0; col < width; col++)
						matrix[row, col] = rows[row + QuietZone][col + QuietZone];
				return new QrCode { Matrix = new BitMatrix(matrix) };
			}
		}

		public bool TryEncode(string content, out QrCode qrCode)
		{
			try
			{
				qrCode = Encode(content);
				return true;
			}
			catch
			{
				qrCode = new QrCode();
				return false;
			}
		}
	}
}
