using System.IO;
using System.Text;
using Core.Checks.Settings;
using Core.Settings.Custom.Authorization;
using Core.Settings.Custom.Hardware;
using Core.Settings.Custom.Hardware.Devices;
using hardware.Common.Enums;
using Core.Store;
using Xunit;

namespace Tests.Core
{
	public class SettingsTests : IClassFixture<CoreDirectory>
	{
		[Fact]
		public void SettingsFileRoundTrip()
		{
			Serializer<ReceiptSettings>.Instance = new ReceiptSettings { Type = ReceiptType.Short, BoldFields = { ReceiptField.Account } };
			Serializer<ReceiptSettings>.Serialize();
			Serializer<ReceiptSettings>.Instance = null;

			Serializer<ReceiptSettings>.Deserialize();

			Assert.Equal(ReceiptType.Short, Serializer<ReceiptSettings>.Instance.Type);
			Assert.Equal(ReceiptField.Account, Assert.Single(Serializer<ReceiptSettings>.Instance.BoldFields));
			Assert.True(File.Exists("settings/ReceiptSettings.dat"));
		}

		[Fact]
		public void AuthorizationDataIsStoredEncrypted()
		{
			var data = new AuthorizationData { TerminalId = 4321, Login = "kiosk-login", Password = "secret" };
			data.AddSecretMenuUser("9123456789", "1111", SecretMenuUserRoleEnum.Collector);

			AuthSerializer.Serialize(data);
			var read = AuthSerializer.Deserialize();

			Assert.DoesNotContain("kiosk-login", Encoding.UTF8.GetString(File.ReadAllBytes("config/AuthData.dat")));
			Assert.Equal(4321, read.TerminalId);
			Assert.Equal("kiosk-login", read.Login);
			Assert.True(read.IsValidPassword("9123456789", "1111"));
			Assert.False(read.IsValidPassword("9123456789", "2222"));
		}

		[Fact]
		public void PrinterWithoutSerialPortIsKeptOnlyForWindowsPrinter()
		{
			var windows = new HardwareSettings();
			windows.AddDeviceLine(new PrinterLine { Model = PrinterModel.WindowsPrinter, PortName = "xxx" });
			var none = new HardwareSettings();
			none.AddDeviceLine(new PrinterLine { Model = PrinterModel.None, PortName = "xxx" });

			Assert.Equal(PrinterModel.WindowsPrinter, windows.Printer.Model);
			Assert.Null(none.Printer);
		}
	}
}
