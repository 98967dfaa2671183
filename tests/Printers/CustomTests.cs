using System.Linq;
using System.Text;
using CustomVkp80;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.Printers.Settings.Concrete.Types;
using Tests.Serial;
using Xunit;

namespace Tests.Printers
{
	public class CustomTests
	{
		private static readonly byte[] TotalStatus = { 0x10, 0x04, 0x14 };
		private static readonly byte[] Ready = { 0x10, 0x0F, 0x00, 0x00, 0x00, 0x00 };
		private static readonly byte[] Cut = { 0x1B, 0x69 };

		private static PtyPair ReadyPrinter()
		{
			var pty = new PtyPair();
			pty.Reply(TotalStatus, Ready);
			pty.Reply(new byte[] { 0x1D, 0x49, 0x03 }, Encoding.ASCII.GetBytes("1.05"));
			pty.Reply(new byte[] { 0x10, 0x04, 0x11 }, new byte[] { 0x00 });
			return pty;
		}

		[Fact]
		public void TG2480ReceiptReachesThePrinter()
		{
			using (var pty = ReadyPrinter())
			{
				IPrinter printer = new TG2480(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.CustomTG2480));
				using (printer)
				{
					Assert.Equal(PrinterStateEnum.Regular, printer.Initialize(new CustomTG2480Settings { FontSize = CustomTG2480FontSize.FontA }));

					var state = printer.PrintReceiptByFragments(PrintFragmentUtility.ParseText("Оплата<space />100,00\r\n"));

					Assert.Equal(PrinterStateEnum.Regular, state);
					byte[] bytes = pty.Received;
					int init = PtyPair.IndexOf(bytes, new byte[] { 0x1B, 0x40, 0x1B, 0x74, 17 });
					int text = PtyPair.IndexOf(bytes, Encoding.GetEncoding(866).GetBytes("Оплата"));
					int cut = PtyPair.IndexOf(bytes, Cut.Concat(new byte[] { 0x1D, 0x65, 0x03, 0x1E }).ToArray());
					Assert.True(init >= 0 && init < text && text < cut, string.Join(" ", init, text, cut));
				}
			}
		}

		[Fact]
		public void TG2480StatusBitsMapToStates()
		{
			using (var pty = ReadyPrinter())
			{
				IPrinter printer = new TG2480(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.CustomTG2480));
				using (printer)
				{
					printer.Initialize(new CustomTG2480Settings());

					pty.Reply(TotalStatus, new byte[] { 0x10, 0x0F, 0x00, 0x02, 0x00, 0x00 });
					Assert.Equal(PrinterStateEnum.CowerOpened, printer.GetStatus());
					pty.Reply(TotalStatus, new byte[] { 0x10, 0x0F, 0x00, 0x00, 0x40, 0x00 });
					Assert.Equal(PrinterStateEnum.PaperJammed, printer.GetStatus());
				}
			}
		}

		[Fact]
		public void VKP80RetractsReceiptAsSet()
		{
			using (var pty = ReadyPrinter())
			{
				IPrinter printer = new VKP80(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.CustomVKP80));
				using (printer)
				{
					var settings = (CustomVkp80Settings)DefaultPrinterSettings.GetDefaultPrinterSettings(PrinterModel.CustomVKP80);
					settings.RetractTimeout = 30;
					settings.RetractReceipt = true;
					Assert.Equal(PrinterStateEnum.Regular, printer.Initialize(settings));

					var state = printer.PrintReceiptByFragments(PrintFragmentUtility.ParseText("<center>Оплата</center>\r\n<hr />"));

					Assert.Equal(PrinterStateEnum.Regular, state);
					byte[] bytes = pty.Received;
					// Таймаут забора чека, затем печать средним шрифтом (CPI 1)
					Assert.True(PtyPair.IndexOf(bytes, new byte[] { 0x1D, 0x65, 0x20, 0x08, 30 }) >= 0);
					int init = PtyPair.IndexOf(bytes, new byte[] { 0x1B, 0x40, 0x1B, 0x74, 17, 0x1B, 0xC1, 1 });
					int text = PtyPair.IndexOf(bytes, Encoding.GetEncoding(866).GetBytes("Оплата"));
					int separator = PtyPair.IndexOf(bytes, Enumerable.Repeat((byte)'-', 41).ToArray());
					int retract = PtyPair.IndexOf(bytes, Cut.Concat(new byte[] { 0x1D, 0x65, 0x02 }).ToArray());
					Assert.True(init >= 0 && init < text && text < separator && separator < retract, string.Join(" ", init, text, separator, retract));
				}
			}
		}

		[Fact]
		public void VKP80WithoutPaperDoesNotPrint()
		{
			using (var pty = ReadyPrinter())
			{
				IPrinter printer = new VKP80(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.CustomVKP80));
				using (printer)
				{
					printer.Initialize(new CustomVkp80Settings { RejectReceipt = true });
					pty.Reply(TotalStatus, new byte[] { 0x10, 0x0F, 0x01, 0x00, 0x00, 0x00 });

					Assert.Equal(PrinterStateEnum.NoPaper, printer.PrintReceipt("Чек"));
					Assert.Equal(-1, PtyPair.IndexOf(pty.Received, Cut));
				}
			}
		}
	}
}
