using System.Linq;
using System.Text;
using Epson;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.QRCode;
using Tests.Serial;
using Xunit;

namespace Tests.Printers
{
	public class EpsonTests
	{
		private static readonly byte[] ErrorQuery = { 0x10, 0x04, 0x03 };
		private static readonly byte[] OfflineQuery = { 0x10, 0x04, 0x01 };
		private static readonly byte[] StatusQuery = { 0x10, 0x04, 0x02 };
		private static readonly byte[] PaperQuery = { 0x10, 0x04, 0x04 };

		private static PtyPair ReadyPrinter()
		{
			var pty = new PtyPair();
			foreach (var query in new[] { ErrorQuery, OfflineQuery, StatusQuery, PaperQuery })
				pty.Reply(query, new byte[] { 0x12 });
			return pty;
		}

		[Fact]
		public void ReceiptWithQrReachesThePrinter()
		{
			using (var pty = ReadyPrinter())
			{
				IPrinter printer = new EpsonEU(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.EpsonEUT422));
				using (printer)
				{
					var settings = new EpsonPrinterSettings();
					Assert.Equal(PrinterStateEnum.Regular, printer.Initialize(settings));
					Assert.True(printer.SupportQRCodePrint);
					var qr = QRCodePrintersFactory.GetQRData("t=20261210T1200&s=100.00", settings);

					var state = printer.PrintReceiptByFragments(PrintFragmentUtility.ParseText("Итого<space />100,00\r\n"), qr);

					Assert.Equal(PrinterStateEnum.Regular, state);
					Assert.True(pty.WaitFor(new byte[] { 0x1D, 86, 66, 32 }));
					byte[] bytes = pty.Received;
					int init = PtyPair.IndexOf(bytes, new byte[] { 0x1B, 0x40 });
					int text = PtyPair.IndexOf(bytes, Encoding.GetEncoding(866).GetBytes("Итого"));
					int raster = PtyPair.IndexOf(bytes, new byte[] { 0x1D, 0x76, 0x30, 0x03, (byte)qr.Width, 0, (byte)qr.Height, 0 });
					int cut = PtyPair.IndexOf(bytes, new byte[] { 0x1D, 86, 66, 32 });
					Assert.True(init >= 0 && init < text && text < raster && raster < cut, string.Join(" ", init, text, raster, cut));
					Assert.Equal(qr.QrData, bytes.Skip(raster + 8).Take(qr.QrData.Length));
				}
			}
		}

		[Fact]
		public void StatusBitsMapToStates()
		{
			using (var pty = ReadyPrinter())
			{
				IPrinter printer = new EpsonEU(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.EpsonEUT422));
				using (printer)
				{
					Assert.Equal(PrinterStateEnum.Regular, printer.Initialize(new EpsonPrinterSettings()));

					pty.Reply(PaperQuery, new byte[] { 0x1E });
					Assert.Equal(PrinterStateEnum.PaperNearEnd, printer.GetStatus());

					pty.Reply(PaperQuery, new byte[] { 0x72 });
					Assert.Equal(PrinterStateEnum.NoPaper, printer.GetStatus());

					pty.Reply(ErrorQuery, new byte[] { 0x1A });
					Assert.Equal(PrinterStateEnum.CutterError, printer.GetStatus());
				}
			}
		}
	}
}
