/*
 * Drives a bill dispenser over a serial port. The constructor opens the port, Init reads a ROM
 * version and then closes the port, and ExecuteCommand runs one framed request–reply exchange,
 * reopening the port if needed. Subclasses supply DispenseBills and DispenserModel, using command
 * bytes from GalratixCommadBuilder.
 */
using System;
using System.IO.Ports;
using System.Text;
using hardware.Common.Dispensers;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using System.Linq;
using Helpers.Tracing;

namespace Galratix
{
	public class BaseGalratix : IBillDispenser, IDisposable
	{
		protected SerialPort Port { get; set; }

		protected int[] Nominals { get; set; }


		public BaseGalratix(string portName, int[] CassetesNominal, PortSettings portSettings = null)
		{
			this.Nominals = CassetesNominal;

			// Инициализируем порт купюроприемника
			Port = new SerialPort(portName);
			PortSettingsSetter.SetPortSettings(Port, portSettings);

			// ExecuteCommand saves this value, swaps in its own timeouts and restores it
			// afterwards.
			Port.ReadTimeout = Port.WriteTimeout = 100;
			if (!Port.IsOpen)
				Port.Open();
		}



		public int CassetesCount { get { return Nominals.Length; } }


		public int CasseteNominal(int casseteNumber)
		{
			try
			{
				return this.Nominals[casseteNumber];
			}
			catch
			{
				// Any failure, such as an out-of-range index, returns 0 instead of throwing.
				return 0;
			}
		}

		public string Init()
		{
			string romVersion = string.Empty;
			try
			{

				var cmd_builder = new GalratixCommadBuilder();
				byte[] romversion_cmd = cmd_builder.GetRomVersion();
				byte[] response = null;

				if (ExecuteCommand(this.Port, romversion_cmd, out response))
				{
					// Only a reply whose first four bytes match this header is accepted, and the
					// four bytes after it are read as ASCII text.
					if (response[0] == 0x01 && response[1] == 0x50
						&& response[2] == 0x02 && response[3] == 0x47)
					{
						romVersion = Encoding.ASCII.GetString(response, 4, 4);
					}
				}
			}
			catch (Exception)
			{
				romVersion = string.Empty;
			}
			finally
			{
				// The port is closed even on success, and a later ExecuteCommand opens it again.
				if (this.Port.IsOpen)
					this.Port.Close();
			}
			return romVersion;
		}


		protected static bool ExecuteCommand(SerialPort sp, byte[] command, out byte[] result)
		{
			result = null;
			byte[] response = new byte[128];
			int interbyteTimeout = 500;
			int cur_byte;

			bool CMD_STATUS = false;

			int CRC = 0;
			int rxd_len = 0;
			try
			{
				// Если порт не открыт, открываем
				if (!sp.IsOpen)
					sp.Open();
				else if (sp.BytesToRead > 0) // чистим сообщения от автомата
					sp.DiscardInBuffer();

				// The caller's timeout is kept so finally can restore it. 600 ms is allowed for
				// the first reply byte, which must be 0x06 or the call returns false.
				interbyteTimeout = sp.ReadTimeout;
				sp.ReadTimeout = 600;

				sp.Write(command, 0, command.Length);

				if (sp.ReadByte() != 0x06) return false;

				// Up to 59.5 seconds are allowed for each of the first four frame bytes, then 500
				// ms per byte until 0x03, after which one checksum byte follows; any timeout ends
				// in the catch returning false.
				sp.ReadTimeout = 60 * 1000 - 500;
				int eot = sp.ReadByte();
				response[rxd_len++] = (byte)eot;
				int id = sp.ReadByte();
				response[rxd_len++] = (byte)id;
				int stx = sp.ReadByte();
				response[rxd_len++] = (byte)stx;
				int code = sp.ReadByte();
				response[rxd_len++] = (byte)code;
				sp.ReadTimeout = 500;
				while (!CMD_STATUS)
				{
					cur_byte = sp.ReadByte();
					response[rxd_len++] = (byte)cur_byte;
					if (cur_byte == 0x03)
						CMD_STATUS = true;
				}

				if (CMD_STATUS)
				{
					CRC = sp.ReadByte();
					response[rxd_len++] = (byte)CRC;
				}

				byte chk = 0;
				// The checksum is the XOR of every received byte except the last, which is the
				// checksum itself.
				for (int j = 0; j < rxd_len - 1; j++)
				{
					chk = (byte)(chk ^ response[j]);
				}

				// Если контрольная сумма не сошлась
				if (chk != CRC)
				{
					sp.Write(new byte[] { 0x15 }, 0, 1);
					return false;
				}
				sp.Write(new byte[] { 0x06 }, 0, 1);
				result = response.Take(rxd_len).ToArray();
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				sp.ReadTimeout = interbyteTimeout;
			}
		}

		public virtual int DispenseBills(int billsCount, int casseteNumber)
		{
			throw new NotImplementedException("Необходимо вызывать переопределенный метод");
		}




		public virtual BillDispenserModel DispenserModel
		{
			get { return BillDispenserModel.None; }
		}

		public virtual void Dispose()
		{
			try
			{
				if (Port != null)
				{
					if (Port.IsOpen)
						Port.Close();
					Port.Dispose();
				}
			}
			catch (Exception exc)
			{
				Logs.Trace(exc, TraceCategoryEnum.Error);
			}
		}
	}
}
