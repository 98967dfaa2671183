using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CCNet;
using CCNet.Firmware;
using hardware.Common.BillAcceptors;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using Tests.Serial;
using Xunit;

namespace Tests.CashIn
{
	public class CCNetTests
	{
		[Fact]
		public void CommandCrcAgreesWithFirmwareCrc()
		{
			byte[] command = CommandBuilder.GetCommand(CCNetCommand.ENABLE_BILL_TYPES, new byte[] { 0xFF, 0xFF, 0xFF, 0, 0, 0 });

			Assert.Equal(new byte[] { 0x02, 0x03, 12, 0x34 }, command.Take(4));
			Assert.Equal(Hex.AddCRC(command.Take(10).ToArray()), command);
			Assert.True(Hex.CheckCRC(command));
		}

		[Fact]
		public void CurrencyTableTellsBillsFromCoins()
		{
			CurrencyTable.ChangeCurrencyTable(new Dictionary<byte, int> { { 2, 10 }, { 4, 100 }, { 8, 1 }, { 11, 10 }, { 15, 0 } });

			bool isCoin;
			Assert.Equal(10, CurrencyTable.GetNominal(2, out isCoin));
			Assert.False(isCoin);
			Assert.Equal(10, CurrencyTable.GetNominal(11, out isCoin));
			Assert.True(isCoin);
			Assert.Equal(0, CurrencyTable.GetNominal(15, out isCoin));
		}

		[Fact]
		public void FirmwareHexIsSplitIntoBlocks()
		{
			using (var dir = new TestDirectory())
			{
				var lines = new List<string> { ":020000040000FA" };
				for (int i = 0; i < 16; i++)
					lines.Add(HexLine(0x00, (byte)(i * 16), Enumerable.Range(0, 16).Select(b => (byte)(i + b)).ToArray()));
				lines.Add(":00000001FF");
				string path = Path.Combine(dir.Path, "firmware.hex");
				File.WriteAllLines(path, lines);

				var firmware = new Firmware_CashCode(path);
				firmware.Compile();

				Assert.True(firmware.IsOk);
				var block = Assert.Single(firmware.DataSegments);
				Assert.Equal(256, block.GetData().Length);
				Assert.Equal(15 + 15, block.GetData()[255]);

				lines[3] = lines[3].Substring(0, lines[3].Length - 2) + "00";
				File.WriteAllLines(path, lines);
				Assert.ThrowsAny<System.Exception>(() => firmware.Compile());
			}
		}

		private static string HexLine(byte middle, byte index, byte[] data)
		{
			var bytes = new byte[] { (byte)data.Length, middle, index, 0 }.Concat(data).ToList();
			bytes.Add((byte)(-bytes.Sum(b => b) & 0xFF));
			return ":" + string.Concat(bytes.Select(b => b.ToString("X2")));
		}

		[Fact]
		public void StackedNoteIsAcceptedAndCheatIsFishing()
		{
			var standIn = new CCNetStandIn();
			using (var pty = new PtyPair())
			{
				pty.Responder = standIn.Answer;
				IBillAcceptor validator = new CCNetDevice(pty.DevicePort, DefaultSettings.GetBillAcceptorPortSettings(BillAcceptorModel.CCNet));
				using (validator)
				{
					int offered = 0, accepted = 0;
					var states = new List<BillAcceptorStateEnum>();
					validator.CanBeAccepted += nominal => (offered = nominal) > 0;
					validator.BillAccepted += nominal => accepted = nominal;
					validator.OnChangeStatus += state => { lock (states) states.Add(state); };

					validator.Initialize();
					new Thread(validator.WorkCycle) { IsBackground = true }.Start();
					validator.Activate();
					Assert.True(SpinWait.SpinUntil(() => standIn.Enabled, 5000));

					standIn.Insert(4);
					Assert.True(SpinWait.SpinUntil(() => accepted != 0, 5000));
					Assert.Equal(100, offered);
					Assert.Equal(100, accepted);

					// Купюра уложена, валидатор снова ждет; теперь он видит подделку
					Assert.True(SpinWait.SpinUntil(() => standIn.State == 0x14, 5000));
					standIn.State = 0x45;
					Assert.True(SpinWait.SpinUntil(() => { lock (states) return states.Contains(BillAcceptorStateEnum.Fishing); }, 5000));
				}
			}
		}
	}
}
