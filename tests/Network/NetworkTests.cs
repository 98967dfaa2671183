using Network;
using Network.Balance;
using Network.Repositories;
using Network.Types;
using Tests.Serial;
using Xunit;

namespace Tests.Network
{
	public class NetworkTests
	{
		[Fact]
		public void ModemAnswersAreRead()
		{
			var standIn = new ModemStandIn();
			using (var pty = new PtyPair())
			{
				pty.Responder = standIn.Answer;
				var modem = new GSMModemWrapper(pty.DevicePort);

				string name;
				Assert.True(modem.ItsYou(out name));
				Assert.Equal("MC35i", name);
				Assert.Equal(GSMStateEnum.Registered, modem.GetGSMState());
				double percent;
				Assert.Equal(SignalLevelEnum.Medium, modem.GetSignalLevel(out percent));
				Assert.Equal(61, percent);
				var provider = modem.GetProvider();
				Assert.Equal(CellularProviderEnum.MTS, provider);

				string answer = modem.USSD(BalanceRequestRepository.GetBalanceRequestNumber(provider));
				Assert.Equal(123.45m, new BalanceWrapper(provider, answer).Balance);

				standIn.RegistrationStat = 2;
				standIn.Rssi = 3;
				Assert.Equal(GSMStateEnum.Locking, modem.GetGSMState());
				Assert.Equal(SignalLevelEnum.Empty, modem.GetSignalLevel(out percent));
			}
		}

		[Fact]
		public void OperatorsHaveNameBalanceCodeAndApn()
		{
			var operators = new[]
			{
				new { Cops = "+cops: 0,0,\"mts rus\"", Provider = CellularProviderEnum.MTS, Ussd = "*100#", Apn = "internet.mts.ru" },
				new { Cops = "+cops: 0,0,\"megafon\"", Provider = CellularProviderEnum.Megafon, Ussd = "*100#", Apn = "\"internet\"" },
				new { Cops = "+cops: 0,0,\"beeline\"", Provider = CellularProviderEnum.Beeline, Ussd = "*102#", Apn = "internet.beeline.ru" },
				new { Cops = "+cops: 0,0,\"tele2\"", Provider = CellularProviderEnum.Tele2, Ussd = "*105#", Apn = "internet.tele2.ru" },
			};
			foreach (var op in operators)
			{
				Assert.Equal(op.Provider, ProviderNameRepository.GetProviderByName(op.Cops));
				Assert.Equal(op.Ussd, BalanceRequestRepository.GetBalanceRequestNumber(op.Provider));
				Assert.StartsWith("AT+CGDCONT=1,\"IP\",", APNRepository.GetAPNString(op.Provider));
				Assert.Contains(op.Apn, APNRepository.GetAPNString(op.Provider));
			}
			Assert.Equal(CellularProviderEnum.Undefined, ProviderNameRepository.GetProviderByName("+cops: 0"));
		}
	}
}
