using System.Collections.Generic;
using System.Linq;
using System.Text;
using Cashregisters.TerminalFA;
using Cashregisters.TerminalFA.Types;
using hardware.Common.Algoritms;

namespace Tests.Cashregisters
{
	/// <summary>
	/// Стенд кассы Терминал-ФА на pty: разбирает кадры команд и отвечает по своему состоянию (смена, открытый чек)
	/// </summary>
	internal sealed class TerminalFAStandIn
	{
		public readonly List<KeyValuePair<KitCommand, byte[]>> Commands = new List<KeyValuePair<KitCommand, byte[]>>();

		public bool SessionIsOpen = true;
		public bool ShiftOver24Hours;
		public byte OpenCheckError;
		public byte PrinterError;
		public int SessionNumber = 1;
		public int CheckNumber;

		private bool checkIsOpen;
		private KitCommand? document;

		public byte[] Answer(byte[] pending)
		{
			if (pending.Length < 4 || pending.Length < (pending[2] << 8 | pending[3]) + 6)
				return null;
			var command = (KitCommand)pending[4];
			var data = pending.Skip(5).Take((pending[2] << 8 | pending[3]) - 1).ToArray();
			Commands.Add(new KeyValuePair<KitCommand, byte[]>(command, data));
			return Frame(Handle(command));
		}

		private byte[] Handle(KitCommand command)
		{
			switch (command)
			{
				case KitCommand.GetHardwareInfo:
					return Ok(Encoding.ASCII.GetBytes("TFA 1.2.3"));
				case KitCommand.GetFnStatus:
					return Ok(new byte[] { 3, (byte)(checkIsOpen ? 1 : 0), 0, (byte)(SessionIsOpen ? 1 : 0), 0, 0, 0, 0, 0, 0 }.Concat(Encoding.ASCII.GetBytes("9999078900012345")).ToArray());
				case KitCommand.GetFnInfo:
					// РНМ, ИНН, резерв, СНО (ОСН), агентские схемы (платежный агент)
					return Ok(Encoding.ASCII.GetBytes("0000000001012345    7707083893  ").Concat(new byte[] { 0, 1, 4 }).ToArray());
				case KitCommand.OpenCheck:
					if (ShiftOver24Hours)
						return Error((byte)ErrorCode.Session24);
					if (OpenCheckError != 0 || !SessionIsOpen)
						return Error(OpenCheckError);
					checkIsOpen = true;
					return Ok();
				case KitCommand.AddPosition:
				case KitCommand.AgentData:
				case KitCommand.PaymentData:
					return checkIsOpen ? Ok() : Error((byte)ErrorCode.UnknownError);
				case KitCommand.TotalPosition:
					checkIsOpen = false;
					CheckNumber++;
					return Ok();
				case KitCommand.CancelDocument:
					checkIsOpen = false;
					return Ok();
				case KitCommand.CloseSession:
				case KitCommand.BeginDocument:
					document = command;
					return Ok();
				case KitCommand.EndDocument:
					if (document == KitCommand.CloseSession)
					{
						SessionIsOpen = false;
						ShiftOver24Hours = false;
					}
					else
					{
						SessionIsOpen = true;
						SessionNumber++;
						CheckNumber = 0;
					}
					document = null;
					return Ok();
				case KitCommand.PrintTextLine:
				case KitCommand.CutTape:
					return PrinterError != 0 ? Error(PrinterError) : Ok();
				case KitCommand.GetShiftStatus:
					return Ok(new byte[] { (byte)(SessionIsOpen ? 1 : 0), (byte)SessionNumber, (byte)(SessionNumber >> 8), (byte)CheckNumber, (byte)(CheckNumber >> 8) });
				default:
					return Error((byte)ErrorCode.UnknownError);
			}
		}

		private static byte[] Ok(params byte[] data)
		{
			return new byte[] { 0 }.Concat(data).ToArray();
		}

		private static byte[] Error(byte code)
		{
			return new byte[] { 1, code };
		}

		private static byte[] Frame(byte[] payload)
		{
			var body = new[] { (byte)(payload.Length >> 8), (byte)payload.Length }.Concat(payload).ToArray();
			ushort crc = new Crc16Ccitt(InitialCrcValue.NonZero1).ComputeChecksum(body);
			return new byte[] { 0xB6, 0x29 }.Concat(body).Concat(new[] { (byte)(crc >> 8), (byte)crc }).ToArray();
		}
	}
}
