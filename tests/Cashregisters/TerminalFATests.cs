using System.Collections.Generic;
using System.Linq;
using System.Text;
using Cashregisters.TerminalFA;
using Cashregisters.TerminalFA.Types;
using hardware.Common.Cashregisters;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers;
using hardware.Common.Printers.Formatting;
using Tests.Serial;
using Xunit;

namespace Tests.Cashregisters
{
	public class TerminalFATests
	{
		private static readonly Encoding Cp866 = Encoding.GetEncoding(866);

		[Fact]
		public void FrameIsParsedBackAndBadCrcIsRefused()
		{
			byte[] frame = CommandGenerator.GetCommand(KitCommand.PrintTextLine, new byte[] { 0, 0, 0x41 });

			Assert.True(ResponseParser.IsValid(frame));
			Assert.Equal(new byte[] { (byte)KitCommand.PrintTextLine, 0, 0, 0x41 }, ResponseParser.GetData(frame));

			frame[5] ^= 1;
			Assert.False(ResponseParser.IsValid(frame));
			Assert.False(ResponseParser.IsValid(frame.Take(frame.Length - 1).ToArray()));
		}

		private static ICashregister Register(PtyPair pty, TerminalFAStandIn standIn)
		{
			pty.Responder = standIn.Answer;
			return new TerminalFADevice(pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.TerminalFA));
		}

		[Fact]
		public void FiscalCheckIsPrinted()
		{
			var standIn = new TerminalFAStandIn();
			using (var pty = new PtyPair())
			{
				var register = Register(pty, standIn);
				Assert.Equal(CashregisterStateEnum.Regular, register.Initialize());
				Assert.Equal(CashregisterStateEnum.Regular, register.Validate());

				register.Check(new List<CalculationSubject> { new CalculationSubject { SubjectName = "Оплата", Sum = 100, ProviderPhone = "88001000800" } }, "Спасибо");

				var check = standIn.Commands.SkipWhile(c => c.Key != KitCommand.OpenCheck).Skip(2).ToList();
				Assert.Equal(new[] { KitCommand.OpenCheck, KitCommand.AddPosition, KitCommand.AgentData, KitCommand.PaymentData, KitCommand.TotalPosition }, check.Select(c => c.Key).ToArray());
				// Позиция: предмет расчета, наименование, цена в копейках, количество, признаки способа и предмета расчета
				var position = new byte[] { 0x23, 0x04, 32, 0 }
					.Concat(new byte[] { 0x06, 0x04, 6, 0 }).Concat(Cp866.GetBytes("Оплата"))
					.Concat(new byte[] { 0x37, 0x04, 2, 0, 0x10, 0x27 })
					.Concat(new byte[] { 0xFF, 0x03, 2, 0, 0, 1 })
					.Concat(new byte[] { 0xAF, 0x04, 1, 0, 6, 0xBE, 0x04, 1, 0, 4 });
				Assert.Equal(position, check[1].Value);
				Assert.Equal(new byte[] { 0x1F, 0x04, 1, 0, 1 }, check[3].Value.Take(5));
				Assert.Equal(new byte[] { 1, 0x10, 0x27, 0, 0, 0 }.Concat(Cp866.GetBytes("Спасибо")), check[4].Value);
				Assert.Equal(1, ((TerminalFADevice)register).GetSessionParameters().CheckNumber);
			}
		}

		[Fact]
		public void ReceiptIsPrintedWholeAndPrinterErrorIsReported()
		{
			var standIn = new TerminalFAStandIn();
			using (var pty = new PtyPair())
			{
				var printer = (IPrinter)Register(pty, standIn);

				Assert.Equal(PrinterStateEnum.Regular, printer.PrintReceiptByFragments(PrintFragmentUtility.ParseText("Оплата\r\nИтого")));
				Assert.Equal(new[] { "Оплата", "Итого" }, standIn.Commands.Where(c => c.Key == KitCommand.PrintTextLine).Select(c => Cp866.GetString(c.Value.Skip(2).ToArray())).ToArray());

				standIn.PrinterError = (byte)ErrorCode.WrongStatePrinter;
				Assert.Equal(PrinterStateEnum.PrintError, printer.PrintReceipt("Чек"));
			}
		}

		[Fact]
		public void ShiftOver24HoursIsClosedAndReopened()
		{
			var standIn = new TerminalFAStandIn { ShiftOver24Hours = true };
			using (var pty = new PtyPair())
			{
				var register = Register(pty, standIn);
				register.Initialize();

				Assert.Equal(CashregisterStateEnum.Regular, register.Validate());

				Assert.Equal(new[] { KitCommand.OpenCheck, KitCommand.CloseSession, KitCommand.EndDocument, KitCommand.BeginDocument, KitCommand.EndDocument },
					standIn.Commands.Select(c => c.Key).SkipWhile(c => c != KitCommand.OpenCheck).ToArray());
				Assert.Equal(2, standIn.SessionNumber);
				Assert.True(standIn.SessionIsOpen);
			}
		}

		[Fact]
		public void RefusedCheckRaisesMappedState()
		{
			var standIn = new TerminalFAStandIn { OpenCheckError = (byte)ErrorCode.FiscalStorageNoConnect };
			using (var pty = new PtyPair())
			{
				var register = Register(pty, standIn);
				register.Initialize();

				var error = Assert.Throws<CashregisterException>(() => register.Check(new List<CalculationSubject>(), "Чек"));
				Assert.Equal(CashregisterStateEnum.FiscalStorageNoConnection, error.State);
			}
		}
	}
}
