using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Core.Checks.Settings;
using GUIModel.Model.ProviderModel;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers;
using hardware.Common.Printers.Settings.Concrete;
using Tests.Serial;
using Xunit;
using ZenneTro.Hardware;
using ZenneTro.UI.Advert.NormeVo.Helpers;

namespace Tests.ZenneTro
{
	public class KioskTests
	{
		[Fact]
		public void SoldTicketFiscalReceipt()
		{
			// Поля чека, как их заполняет касса: сумма билета, ответ фискального сервера, агентское вознаграждение
			var fields = new Dictionary<ReceiptField, string>
			{
				{ ReceiptField.Performer, "ООО \"Агент\"" },
				{ ReceiptField.DateTime, "10.12.26 19:30" },
				{ ReceiptField.Sum, "100.00 р." },
				{ ReceiptField.SumAll, "105.00 р." },
				{ ReceiptField.Commission, "5.00 р." },
				{ ReceiptField.FiscalStorage, "9999078900012345" },
				{ ReceiptField.FiscalSign, "1234567" },
				{ ReceiptField.Account, "9001234567" }
			};

			string receipt = new LotteryCheck().GetFiscalReceiptText(fields, new Provider { ProviderId = "4540b" });

			Assert.Contains("ПРИХОД <space><b>10.12.26 19:30</b>", receipt);
			Assert.Contains("ФН <space><b>9999078900012345</b>", receipt);
			Assert.Contains("Ставка лотереи", receipt);
			Assert.Contains("02. Агентское вознаграждение", receipt);
			Assert.Contains("ПРЕДВАРИТЕЛЬНАЯ ОПЛАТА (АВАНС)<space><b>=105.00</b>", receipt);
			Assert.Contains("<w2><h2>ИТОГ<space>=105.00</h2></w2>", receipt);

			// Без вознаграждения второй позиции нет
			fields[ReceiptField.Commission] = "0.00 р.";
			Assert.DoesNotContain("Агентское вознаграждение", new LotteryCheck().GetFiscalReceiptText(fields, new Provider { ProviderId = "4540b" }));
		}

		[Fact]
		public void LotteryEmailReachesTheSmtpServer()
		{
			var output = new StringBuilder();
			using (var smtp = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:47825") { UseShellExecute = false, RedirectStandardOutput = true }))
			{
				try
				{
					smtp.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
					smtp.BeginOutputReadLine();
					for (int i = 0; i < 50 && !Listening(47825); i++)
						Thread.Sleep(100);

					var message = new MailMessage { Subject = "Lottery ticket 4540", Body = "Ticket 4540 for draw 101" };
					message.To.Add("player@example.test");
					new LotteryEmail().SendEmail(message);

					// Письмо уходит игроку и копией отправителю из настроек SMTP
					Assert.True(SpinWait.SpinUntil(() => { lock (output) return output.ToString().Contains("Ticket 4540 for draw 101"); }, 10000));
					string received = output.ToString();
					Assert.Contains("check@kiosk-mail.example", received);
					Assert.Contains("player@example.test", received);
					Assert.Contains("Subject: Lottery ticket 4540", received);
				}
				finally
				{
					smtp.Kill();
				}
			}
		}

		[Fact]
		public void ConfiguredPrinterModelPrints()
		{
			using (var pty = new PtyPair())
			{
				pty.Reply(new byte[] { 0x1B, 0x76 }, new byte[] { 0x00 });
				IPrinter printer = HardwareFactory.GetPrinterInstance(PrinterModel.AV268, pty.DevicePort, DefaultSettings.GetPrinterPortSettings(PrinterModel.AV268));
				using (printer)
				{
					Assert.Equal(PrinterModel.AV268, printer.PrinterType);
					Assert.Equal(PrinterStateEnum.Regular, printer.Initialize(new Av268PrinterSettings()));
					Assert.Equal(PrinterStateEnum.Regular, printer.PrintReceipt("Чек"));
					Assert.True(pty.WaitFor(Encoding.GetEncoding(866).GetBytes("Чек")));
				}
				Assert.Null(HardwareFactory.GetPrinterInstance(PrinterModel.None, pty.DevicePort, null));
			}
		}

		private static bool Listening(int port)
		{
			try
			{
				using (new TcpClient("127.0.0.1", port))
					return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}
	}
}
