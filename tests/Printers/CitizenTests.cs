using System.Linq;
using System.Text;
using Citizen;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings;
using hardware.Common.Printers.Settings.Concrete;
using Tests.Serial;
using Xunit;

namespace Tests.Printers
{
	public class CitizenTests
	{
		private static readonly byte[] StatusQuery = { 0x10, 0x04, 0x02 };
		private static readonly byte[] PaperQuery = { 0x10, 0x04, 0x04 };

		[Fact]
		public void ReceiptReachesThePrinter()
		{
			using (var pty = new PtyPair())
			{
				pty.Reply(StatusQuery, new byte[] { 0x12 });
				pty.Reply(PaperQuery, new byte[] { 0x12 });
				IPrinter printer = new PPU700(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.CitizenPPU700));
				using (printer)
				{
					Assert.Equal(PrinterStateEnum.Regular, printer.Initialize(new CitizenPPUSettings { PaperSize = PaperSizeEnum.Width80 }));

					var state = printer.PrintReceiptByFragments(PrintFragmentUtility.ParseText("<center>Оплата</center>\r\n<hr />"));

					Assert.Equal(PrinterStateEnum.Regular, state);
					byte[] bytes = pty.Received;
					int init = PtyPair.IndexOf(bytes, new byte[] { 0x1B, 0x40, 0x1B, 0x74, 17 });
					int text = PtyPair.IndexOf(bytes, Encoding.GetEncoding(866).GetBytes("Оплата"));
					int separator = PtyPair.IndexOf(bytes, Enumerable.Repeat((byte)'-', 48).ToArray());
					int cut = PtyPair.IndexOf(bytes, new byte[] { 0x1D, 0x56, 0x41, 0x20 });
					Assert.True(init >= 0 && init < text && text < separator && separator < cut, string.Join(" ", init, text, separator, cut));
				}
			}
		}

		[Fact]
		public void StatusBitsMapToStates()
		{
			using (var pty = new PtyPair())
			{
				pty.Reply(StatusQuery, new byte[] { 0x12 });
				pty.Reply(PaperQuery, new byte[] { 0x1E });
				IPrinter printer = new CTS2000(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.CitizenCST2000));
				using (printer)
				{
					Assert.Equal(PrinterStateEnum.PaperNearEnd, printer.Initialize(new CitizenCTSSettings()));

					pty.Reply(StatusQuery, new byte[] { 0x52 });
					Assert.Equal(PrinterStateEnum.NoPaper, printer.GetStatus());
					// Печать при кончившейся бумаге не начинается
					Assert.Equal(PrinterStateEnum.PrintError, printer.PrintReceipt("Чек"));

					pty.Reply(StatusQuery, new byte[] { 0x32 });
					Assert.Equal(PrinterStateEnum.CowerOpened, printer.GetStatus());
				}
			}
		}
	}
}
