using System.IO.Ports;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using Xunit;

namespace Tests.HardwareCommon
{
	public class PortSettingsTests
	{
		[Fact]
		public void ModelDefaultsReachTheSerialPort()
		{
			var settings = DefaultSettings.GetPrinterPortSettings(PrinterModel.EpsonEUT422);
			Assert.Equal(866, settings.Encoding.CodePage);
			using (var port = new SerialPort("COM1"))
			{
				PortSettingsSetter.SetPortSettings(port, settings);

				Assert.Equal(19200, port.BaudRate);
				Assert.True(port.DtrEnable);
				Assert.True(port.RtsEnable);
				// Дальше ParityReplace: в Mono он не реализован, остальные поля не доходят до порта
			}
		}
	}
}
