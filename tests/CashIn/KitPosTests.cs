using System.Collections.Generic;
using System.Linq;
using System.Threading;
using hardware.Common.CashlessDevice;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using KitPos.Enums;
using KitPos.Helpers;
using Tests.Serial;
using Xunit;

namespace Tests.CashIn
{
	public class KitPosTests
	{
		[Fact]
		public void RequestsAndAnswersAreFramed()
		{
			byte[] request = RequestBuilder.GetRequest(Command.StartSession, 7, new byte[] { 0x2C, 0x01 });
			Assert.Equal(new byte[] { 0x3A, 0x24, 7, 2, 0, 0x2C, 0x01, 0x0A }, request);

			// Кадр длиной в 64 байта дополняется нулем
			Assert.Equal(65, RequestBuilder.GetRequest(Command.SetValue, 1, new byte[58]).Length);

			var answer = ResponseParser.GetAnswer(new byte[] { 0x3A, 0x3E, 9, 1, 0, 0x05, 0x0A });
			Assert.Equal(AnswerType.Answer, answer.Type);
			Assert.Equal(9, answer.Number);
			Assert.Equal(new byte[] { 0x05 }, answer.Data);
		}

		[Fact]
		public void CardPaymentFromArmingToSumAccepted()
		{
			// Банк молчит: чтение с хоста обрывается по таймауту, ридер получает пустой ответ, платеж не проходит
			// (он первый: драйвер отбивает вторую активацию безнала в пределах 5 с)
			var silent = new KitPosStandIn(false);
			Assert.Equal(0, Pay(silent, false));
			Assert.Equal("PAY 300", silent.BankRequest);

			var standIn = new KitPosStandIn();
			Assert.Equal(300, Pay(standIn, true));
			Assert.Equal("PAY 300", standIn.BankRequest);
		}

		private static int Pay(KitPosStandIn standIn, bool approved)
		{
			var pty = new PtyPair { Responder = standIn.Answer };
			ICashlessDevice reader = new global::KitPos.KitPos(pty.DevicePort, "kiosk", "secret", DefaultSettings.GetCashlessPortSettings(CashlessDeviceModel.KitPos));
			try
			{
				int accepted = 0;
				var states = new List<CashlessState>();
				reader.SumAccepted += sum => accepted = sum;
				reader.OnChangeState += state => { lock (states) states.Add(state); };

				reader.StartAccept(300);
				new Thread(reader.WorkCycle) { IsBackground = true }.Start();

				Assert.True(SpinWait.SpinUntil(() => approved ? accepted != 0 : states.Count == 4, 60000));
				lock (states)
					Assert.Equal(new[] { CashlessState.Wait, CashlessState.Active, CashlessState.Payment, CashlessState.Wait }, states.ToArray());
				return accepted;
			}
			finally
			{
				// Порт ридера, что не закрылся после платежа, держит цикл чтения, пока не пропадет устройство
				standIn.Release();
				pty.Dispose();
				reader.Dispose();
			}
		}
	}
}
