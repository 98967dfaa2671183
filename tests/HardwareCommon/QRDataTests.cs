using System.Linq;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.QRCode;
using Xunit;

namespace Tests.HardwareCommon
{
	public class QRDataTests
	{
		[Fact]
		public void QrForPrinterHasMatrixWithoutQuietZone()
		{
			// Версия 2 (25×25) при уровне L, который берется для AV268
			var av268 = QRCodePrintersFactory.GetQRData("t=20261210T1200&s=100.00", new Av268PrinterSettings());
			Assert.Equal(25, av268.Width);
			Assert.Equal(25 * 25, av268.QrData.Length);
			// Угловой узор поиска начинается с первой точки: 7 темных, затем светлая
			Assert.Equal(new byte[] { 1, 1, 1, 1, 1, 1, 1, 0 }, av268.QrData.Take(8).ToArray());

			// Прочие принтеры: растр с отступом слева и двойным растяжением
			var general = QRCodePrintersFactory.GetQRData("t=20261210T1200&s=100.00", null);
			Assert.Equal(12 + 2 * ((general.Height / 2 + 7) / 8), general.Width);
			Assert.Equal(general.Width * general.Height, general.QrData.Length);
			Assert.Equal(0xFF, general.QrData[12]);
		}
	}
}
