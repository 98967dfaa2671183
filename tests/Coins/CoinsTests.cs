using System;
using System.Linq;
using System.Threading;
using CCTalk;
using CCTalk.Structs;
using Galratix;
using hardware.Common.CoinAcceptors;
using hardware.Common.CoinHoppers;
using hardware.Common.Dispensers;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using Tests.Serial;
using Xunit;

namespace Tests.Coins
{
	public class CoinsTests
	{
		[Fact]
		public void CCTalkPacketChecksumBothWays()
		{
			var standIn = new CCTalkStandIn(2);
			standIn.Handlers[Command.SimplePoll] = data => null;
			standIn.Handlers[Command.VendorID] = data => CCTalkStandIn.Ascii("ICT");
			using (var pty = new PtyPair())
			using (var port = new System.IO.Ports.SerialPort(pty.DevicePort))
			{
				pty.Responder = standIn.Answer;
				var client = new CCTalkClient { Port = port };
				byte[] answer;

				Assert.True(client.Send2(new SRequest(Command.SimplePoll), out answer));
				Assert.Equal(new byte[] { 2, 0, 1, 254, 255 }, standIn.Packets[0]);
				Assert.True(client.Send2(new SRequest(Command.VendorID), out answer));
				Assert.Equal(CCTalkStandIn.Ascii("ICT"), answer.Skip(1));

				// Ответ с неверной контрольной суммой и отказ (NAK) не принимаются
				pty.Responder = pending => { var reply = standIn.Answer(pending); if (reply != null) reply[reply.Length - 1]++; return reply; };
				Assert.False(client.Send2(new SRequest(Command.VendorID), out answer));
				pty.Responder = standIn.Answer;
				Assert.False(client.Send2(new SRequest(Command.Serial), out answer));
			}
		}

		[Fact]
		public void InsertedCoinIsAccepted()
		{
			var standIn = new CCTalkStandIn(2);
			byte events = 0, channel = 0;
			standIn.Handlers[Command.GetCoinID] = data => CCTalkStandIn.Ascii(data[0] == 4 ? "RU01KA" : data[0] == 3 ? "RU500A" : "......");
			standIn.Handlers[Command.PartialEnable] = data => null;
			standIn.Handlers[Command.AllEnable] = data => null;
			standIn.Handlers[Command.GetLastStatuses] = data => new byte[] { events, channel, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
			using (var pty = new PtyPair())
			{
				pty.Responder = standIn.Answer;
				ICoinAcceptor acceptor = new ICT(pty.DevicePort, DefaultSettings.GetCoinSolvePortSettings(CoinAcceptorModel.ICT));
				using (acceptor)
				{
					int accepted = 0;
					acceptor.CoinAccepted += nominal => accepted = nominal;
					Assert.True(acceptor.GetCoinValues());
					Assert.True(acceptor.Init());
					// Разрешены только каналы с известными монетами: 3 и 4
					Assert.Contains(standIn.Packets, p => p[3] == (byte)Command.PartialEnable && p[4] == 0x0C && p[5] == 0);
					Assert.True(acceptor.Activate());
					new Thread(acceptor.WorkCycle) { IsBackground = true }.Start();

					channel = 4;
					events = 1;
					Assert.True(SpinWait.SpinUntil(() => accepted != 0, 5000));
					Assert.Equal(10, accepted);

					// Счетчик событий перешел через 255 за один опрос: новая монета все равно зачтена
					accepted = 0;
					events = 254;
					Assert.True(SpinWait.SpinUntil(() => accepted != 0, 5000));
					accepted = 0;
					channel = 3;
					events = 2;
					Assert.True(SpinWait.SpinUntil(() => accepted != 0, 5000));
					acceptor.Deactivate();
				}
			}
		}

		[Fact]
		public void CubeMkIIPaysOutCoins()
		{
			var standIn = new HopperStandIn("SCH2-NOENCRYPT", new byte[0]) { Stock = 100 };
			var second = new HopperStandIn("SCH2-NOENCRYPT", new byte[0]) { Stock = 100 };
			using (var pty = new PtyPair())
			using (var secondPty = new PtyPair())
			{
				pty.Responder = standIn.Answer;
				secondPty.Responder = second.Answer;
				ICoinHopper hopper = new CubeMkII(pty.DevicePort, 10, DefaultSettings.GetCoinHopperPortSettings(CoinHopperModel.CubeMkIICCTalk));
				// Второй хоппер на своем порту не перехватывает команды первого
				using (hopper)
				using (new CubeMkII(secondPty.DevicePort, 5, DefaultSettings.GetCoinHopperPortSettings(CoinHopperModel.CubeMkIICCTalk)))
				{
					Assert.True(hopper.Init());
					Assert.Equal(23, hopper.ReturnCoins(23));
					Assert.Equal(77, standIn.Stock);
					Assert.Equal(100, second.Stock);
					// Выдача идет с 8 нулевыми байтами ключа перед количеством
					Assert.Contains(standIn.Packets, p => p[3] == (byte)Command.DispenseCoins && p[1] == 9 && p[12] == 23);
				}
			}
		}

		[Fact]
		public void SA595LCPaysOutWhatItHas()
		{
			var standIn = new HopperStandIn("SA-595LC", new byte[] { 1, 2, 3 }) { Stock = 15 };
			using (var pty = new PtyPair())
			{
				pty.Responder = standIn.Answer;
				ICoinHopper hopper = new SA595LC(pty.DevicePort, 5, DefaultSettings.GetCoinHopperPortSettings(CoinHopperModel.SA595LC));
				using (hopper)
				{
					Assert.True(hopper.Init());
					Assert.Equal(15, hopper.ReturnCoins(20));
					Assert.True(hopper.IsEmpty);

					// Пополненный хоппер снова не пуст
					standIn.Stock = 100;
					Assert.Equal(5, hopper.ReturnCoins(5));
					Assert.False(hopper.IsEmpty);
				}
			}
		}

		[Fact]
		public void CubeMkIIPulseInitAndPayOut()
		{
			using (var pty = new PtyPair())
			{
				pty.Reply(new byte[] { 0xFF, 0x05, 0x01, 0x01, 0xFA }, new byte[] { 0xFE, 0x06, 0x01, 0x01, 0x01, 0xF9 });
				// Хоппер выдает монеты только по кадру, байты которого в сумме дают ноль
				pty.Responder = pending => pending.Length == 7 && pending[3] == 0x02 && pending.Sum(b => b) % 0x100 == 0
					? new byte[] { 0xFE, 0x08, 0x01, 0x02, 0x00, pending[5], 0x00, (byte)(0xF7 - pending[5]) } : null;
				ICoinHopper hopper = new CubeMkIIPulse.CubeMkIIPulse(pty.DevicePort, 10, DefaultSettings.GetCoinHopperPortSettings(CoinHopperModel.CubeMkIIPulse));
				using (hopper)
				{
					Assert.True(hopper.Init());
					Assert.Equal(12, hopper.ReturnCoins(12));
					Assert.Equal(70, hopper.ReturnCoins(70));
					Assert.True(pty.WaitFor(new byte[] { 0xFF, 0x07, 0x01, 0x02, 0x00, 50, 0xC5, 0xFF, 0x07, 0x01, 0x02, 0x00, 20, 0xE3 }));
				}
			}
		}

		[Fact]
		public void GalratixDispensesFromEachCassette()
		{
			byte[] command = new GalratixCommadBuilder().DispenseUpper(12);
			Assert.Equal(new byte[] { 0x04, 0x50, 0x02, 0x45, 0x31, 0x32, 0x03, 0x04 ^ 0x50 ^ 0x02 ^ 0x45 ^ 0x31 ^ 0x32 ^ 0x03 }, command);

			using (var pty = new PtyPair())
			{
				pty.Responder = pending =>
				{
					if (pending.Length < 8 || (pending[3] != 0x45 && pending[3] != 0x55))
						return new byte[0];
					// Выдано столько, сколько просили, но не больше 10
					int count = Math.Min((pending[4] - 0x30) * 10 + pending[5] - 0x30, 10);
					var reply = new byte[] { 0x04, 0x50, 0x02, pending[3], (byte)(0x30 + count / 10), (byte)(0x30 + count % 10), 0x30, 0x30, 0x45, 0x30, 0x03 }.ToList();
					reply.Add(reply.Aggregate((byte)0, (x, b) => (byte)(x ^ b)));
					return new byte[] { 0x06 }.Concat(reply).ToArray();
				};
				IBillDispenser dispenser = new GalratixLCDM1000(pty.DevicePort, new[] { 100, 500 }, DefaultSettings.GetDispenserPortSettings(BillDispenserModel.GalratixLDCM1000));
				using (dispenser)
				{
					Assert.Equal(10, dispenser.DispenseBills(12, 0));
					// Верный ответ хост подтверждает байтом ACK
					Assert.True(pty.WaitFor(command.Concat(new byte[] { 0x06 }).ToArray()));
					// Кассета 1 — нижняя
					Assert.Equal(1, dispenser.DispenseBills(1, 1));
					Assert.True(pty.WaitFor(new GalratixCommadBuilder().DispenseLower(1).Concat(new byte[] { 0x06 }).ToArray()));
					Assert.Throws<ArgumentException>(() => dispenser.DispenseBills(1, 2));
				}
			}
		}
	}
}
