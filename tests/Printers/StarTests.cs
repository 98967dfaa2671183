using System.Linq;
using System.Text;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings;
using Star;
using Tests.Serial;
using Xunit;

namespace Tests.Printers
{
	public class StarTests
	{
		private static readonly byte[] Enq = { 0x05 };
		private static readonly byte[] Eot = { 0x04 };
		private static readonly byte[] StatusQuery = { 0x10, 0x04, 0x02 };
		private static readonly byte[] PaperQuery = { 0x10, 0x04, 0x04 };

		[Fact]
		public void TSP700ReceiptReachesThePrinter()
		{
			using (var pty = new PtyPair())
			{
				pty.Reply(Enq, new byte[] { 0x00 });
				pty.Reply(Eot, new byte[] { 0x00 });
				IPrinter printer = new StarTSP700(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.Star));
				using (printer)
				{
					Assert.Equal(PrinterStateEnum.Regular, printer.Initialize(DefaultPrinterSettings.GetDefaultPrinterSettings(PrinterModel.Star)));

					var state = printer.PrintReceiptByFragments(PrintFragmentUtility.ParseText("<b>Оплата</b>\r\n"));

					Assert.Equal(PrinterStateEnum.Regular, state);
					Assert.True(pty.WaitFor(new byte[] { 27, 100, 1 }));
					byte[] bytes = pty.Received;
					int init = PtyPair.IndexOf(bytes, new byte[] { 27, 64 });
					int text = PtyPair.IndexOf(bytes, new byte[] { 27, (byte)'E' }.Concat(Encoding.GetEncoding(1251).GetBytes("Оплата")).ToArray());
					int cut = PtyPair.IndexOf(bytes, new byte[] { 27, 100, 1 });
					Assert.True(init >= 0 && init < text && text < cut, string.Join(" ", init, text, cut));
				}
			}
		}

		[Fact]
		public void TSP700StatusAnswersMapToStates()
		{
			using (var pty = new PtyPair())
			{
				pty.Reply(Enq, new byte[] { 0x04 });
				IPrinter printer = new StarTSP700(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.Star));
				using (printer)
				{
					Assert.Equal(PrinterStateEnum.Busy, printer.Initialize(DefaultPrinterSettings.GetDefaultPrinterSettings(PrinterModel.Star)));
					Assert.Equal(PrinterStateEnum.PrintError, printer.PrintReceipt("Чек"));

					pty.Reply(Enq, new byte[] { 0x08 });
					Assert.Equal(PrinterStateEnum.NoPaper, printer.GetStatus());
				}
			}
		}

		[Fact]
		public void EscPosReceiptReachesThePrinter()
		{
			using (var pty = new PtyPair())
			{
				pty.Reply(StatusQuery, new byte[] { 0x12 });
				pty.Reply(PaperQuery, new byte[] { 0x12 });
				IPrinter printer = new StarEscPos(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.StarEscPos));
				using (printer)
				{
					Assert.Equal(PrinterStateEnum.Regular, printer.Initialize(DefaultPrinterSettings.GetDefaultPrinterSettings(PrinterModel.StarEscPos)));

					var state = printer.PrintReceiptByFragments(PrintFragmentUtility.ParseText("Оплата<space />100,00\r\n"));

					Assert.Equal(PrinterStateEnum.Regular, state);
					Assert.True(pty.WaitFor(new byte[] { 0x1D, 0x56, 0x42, 1 }));
					byte[] bytes = pty.Received;
					int init = PtyPair.IndexOf(bytes, new byte[] { 0x1B, 0x40, 0x1B, 0x74, 17 });
					int text = PtyPair.IndexOf(bytes, Encoding.GetEncoding(866).GetBytes("Оплата"));
					int cut = PtyPair.IndexOf(bytes, new byte[] { 0x1D, 0x56, 0x42, 1 });
					Assert.True(init >= 0 && init < text && text < cut, string.Join(" ", init, text, cut));
				}
			}
		}

		[Fact]
		public void EscPosStatusBitsMapToStates()
		{
			using (var pty = new PtyPair())
			{
				pty.Reply(StatusQuery, new byte[] { 0x12 });
				pty.Reply(PaperQuery, new byte[] { 0x1E });
				IPrinter printer = new StarEscPos(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.StarEscPos));
				using (printer)
				{
					Assert.Equal(PrinterStateEnum.PaperNearEnd, printer.Initialize(DefaultPrinterSettings.GetDefaultPrinterSettings(PrinterModel.StarEscPos)));

					pty.Reply(StatusQuery, new byte[] { 0x16 });
					Assert.Equal(PrinterStateEnum.CowerOpened, printer.GetStatus());
				}
			}
		}
	}
}
