using System.Reflection;
using CCTalk.Structs;
using Core.Settings.Custom.Hardware.Devices;
using hardware.Common.Enums;
using Tests.Coins;
using Tests.Serial;
using Xunit;

namespace Tests.Configurator
{
	public class DeviceDetectionTests
	{
		/// <summary>
		/// Проба одного порта, как FindHardwareWrapper.Find() проверяет каждый порт из SerialPort.GetPortNames()
		/// (Mono не перечисляет pty, поэтому порт задается прямо)
		/// </summary>
		private static bool FindCoinAcceptor(string portName, out CoinSolveLine line)
		{
			var wrapper = Assembly.Load("Configurator").GetType("Configurator.Hardware.FindHardwareWrapper");
			var args = new object[] { portName, null };
			bool found = (bool)wrapper.GetMethod("FindCoinAcceptor", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
			line = (CoinSolveLine)args[1];
			return found;
		}

		[Fact]
		public void CoinAcceptorIsFoundOnItsPort()
		{
			var standIn = new CCTalkStandIn(2);
			standIn.Handlers[Command.SimplePoll] = data => null;
			standIn.Handlers[Command.DeviceTypeID] = data => CCTalkStandIn.Ascii("Coin Acceptor");
			standIn.Handlers[Command.VendorID] = data => CCTalkStandIn.Ascii("NRI");
			using (var device = new PtyPair())
			using (var silent = new PtyPair())
			{
				device.Responder = standIn.Answer;
				CoinSolveLine line;

				Assert.True(FindCoinAcceptor(device.DevicePort, out line));
				Assert.Equal(CoinAcceptorModel.NRI13, line.Model);
				Assert.Equal(device.DevicePort, line.PortName);

				Assert.False(FindCoinAcceptor(silent.DevicePort, out line));
				Assert.Null(line);
			}
		}
	}
}
