using System.Linq;
using CCNet.Firmware;

namespace Tests.CashIn
{
	/// <summary>
	/// Стенд купюроприемника CCNet на pty: отвечает на кадры драйвера по своему состоянию
	/// (разрешен ли прием, купюра в эскроу, уложена, возвращена)
	/// </summary>
	internal sealed class CCNetStandIn
	{
		private const byte Idling = 0x14, Disabled = 0x19, Escrow = 0x80, Stacked = 0x81, Returned = 0x82;

		/// <summary>
		/// Состояние, которое получит следующий POLL
		/// </summary>
		public byte State = Disabled;

		private byte billCode;
		private bool eventReported;

		public bool Enabled
		{
			get { return State != Disabled; }
		}

		/// <summary>
		/// Клиент вставил купюру с кодом из таблицы номиналов
		/// </summary>
		public void Insert(byte code)
		{
			billCode = code;
			State = Escrow;
		}

		public byte[] Answer(byte[] pending)
		{
			if (pending.Length < 3 || pending.Length < pending[2])
				return null;
			byte command = pending[3];
			byte[] data = pending.Skip(4).Take(pending[2] - 6).ToArray();
			switch (command)
			{
				case 0x30: // RESET
					State = Disabled;
					return Frame(0x00);
				case 0x41: // GET_BILL_TABLE: 24 номинала по 5 байт
					var table = new byte[120];
					Entry(table, 0, 10, 0);
					Entry(table, 2, 10, 0);
					Entry(table, 3, 50, 0);
					Entry(table, 4, 1, 2);
					Entry(table, 5, 5, 2);
					return Frame(table);
				case 0x34: // ENABLE_BILL_TYPES
					State = data.Any(b => b != 0) ? Idling : Disabled;
					return Frame(0x00);
				case 0x33: // POLL
					eventReported = State == Stacked || State == Returned;
					return State == Escrow || eventReported ? Frame(State, billCode) : Frame(State);
				case 0x35: // STACK
					State = Stacked;
					return Frame(0x00);
				case 0x36: // RETURN
					State = Returned;
					return Frame(0x00);
				case 0x00: // ACK драйвера: событие уложенной или возвращенной купюры прочитано
					if (eventReported)
						State = Idling;
					eventReported = false;
					return new byte[0];
				default:
					return new byte[0];
			}
		}

		private static void Entry(byte[] table, int code, byte nominal, byte power)
		{
			table[code * 5] = nominal;
			table[code * 5 + 1] = (byte)'R';
			table[code * 5 + 2] = (byte)'U';
			table[code * 5 + 3] = (byte)'S';
			table[code * 5 + 4] = power;
		}

		private static byte[] Frame(params byte[] data)
		{
			return Hex.AddCRC(new byte[] { 0x02, 0x03, (byte)(data.Length + 5) }.Concat(data).ToArray());
		}
	}
}
