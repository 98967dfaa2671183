using System.Linq;
using System.Text;
using AV268;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.Printers.Settings.Concrete.Types;
using Tests.Serial;
using Xunit;

namespace Tests.Printers
{
	public class AV268Tests
	{
		private static readonly Encoding Cp866 = Encoding.GetEncoding(866);

		[Fact]
		public void ReceiptReachesThePrinter()
		{
			using (var pty = new PtyPair())
			{
				pty.Reply(new byte[] { 0x1B, 0x76 }, new byte[] { 0x00 });
				IPrinter printer = new Av268(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.AV268));
				using (printer)
				{
					Assert.Equal(PrinterStateEnum.Regular, printer.Initialize(new Av268PrinterSettings { FontSize = Av268FontSize.FontA, PartialCut = true }));

					var state = printer.PrintReceiptByFragments(PrintFragmentUtility.ParseText("<b>Оплата</b>\r\nСумма: 100,00"));

					Assert.Equal(PrinterStateEnum.Regular, state);
					Assert.True(pty.WaitFor(new byte[] { 0x1B, 0x6D }));
					byte[] bytes = pty.Received;
					// Сначала запрос состояния (ESC v), затем шрифт и кодовая страница
					Assert.Equal(new byte[] { 0x1B, 0x76, 0x1B, 0x21, 0x10, 0x1B, 0x25, 0x00 }, bytes.Take(8));
					Assert.True(PtyPair.IndexOf(bytes, Cp866.GetBytes("Оплата")) > 0);
					Assert.True(PtyPair.IndexOf(bytes, Cp866.GetBytes("Сумма: 100,00")) > 0);
				}
			}
		}

		[Fact]
		public void PaperStateStopsPrinting()
		{
			IPrinter printer;
			using (var pty = new PtyPair())
			{
				printer = new Av268(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.AV268));
				printer.Initialize(new Av268PrinterSettings());

				pty.Reply(new byte[] { 0x1B, 0x76 }, new byte[] { 0x03 });
				Assert.Equal(PrinterStateEnum.PaperNearEnd, printer.GetStatus());

				// Бумага кончилась: чек не печатается
				pty.Reply(new byte[] { 0x1B, 0x76 }, new byte[] { 0x0C });
				Assert.Equal(PrinterStateEnum.NoPaper, printer.GetStatus());
				Assert.Equal(PrinterStateEnum.PrintError, printer.PrintReceipt("Чек"));
				Assert.Equal(-1, PtyPair.IndexOf(pty.Received, Cp866.GetBytes("Чек")));
			}
			using (printer)
			{
				// Принтер не отвечает
				Assert.Equal(PrinterStateEnum.UnitDisabled, printer.GetStatus());
			}
		}
	}
}
