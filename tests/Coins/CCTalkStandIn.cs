using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CCTalk.Structs;

namespace Tests.Coins
{
	/// <summary>
	/// Стенд устройства ccTalk на pty: проверяет контрольную сумму пакета хоста и отвечает данными
	/// обработчика его заголовка; заголовок без обработчика получает NAK
	/// </summary>
	internal class CCTalkStandIn
	{
		private readonly byte address;

		public readonly Dictionary<Command, Func<byte[], byte[]>> Handlers = new Dictionary<Command, Func<byte[], byte[]>>();

		public readonly List<byte[]> Packets = new List<byte[]>();

		public CCTalkStandIn(byte address)
		{
			this.address = address;
		}

		public byte[] Answer(byte[] pending)
		{
			if (pending.Length < 5 || pending.Length < pending[1] + 5)
				return null;
			Packets.Add(pending);
			if (pending[0] != address || pending.Sum(b => b) % 256 != 0)
				return new byte[0];
			Func<byte[], byte[]> handler;
			if (!Handlers.TryGetValue((Command)pending[3], out handler))
				return Packet(5, new byte[0]);
			return Packet(0, handler(pending.Skip(4).Take(pending[1]).ToArray()) ?? new byte[0]);
		}

		public static byte[] Ascii(string text)
		{
			return Encoding.ASCII.GetBytes(text);
		}

		private byte[] Packet(byte header, byte[] data)
		{
			var packet = new byte[] { 1, (byte)data.Length, address, header }.Concat(data).ToList();
			packet.Add((byte)-packet.Sum(b => b));
			return packet.ToArray();
		}
	}

	/// <summary>
	/// Стенд хоппера ccTalk: выдает монеты из своего запаса, по 10 за опрос статуса выдачи
	/// </summary>
	internal sealed class HopperStandIn : CCTalkStandIn
	{
		public int Stock;
		private byte events, remaining, paid;

		public HopperStandIn(string model, byte[] secure) : base(3)
		{
			Handlers[Command.SimplePoll] = data => null;
			Handlers[Command.DeviceTypeID] = data => Ascii("Payout");
			Handlers[Command.ModelName] = data => Ascii(model);
			Handlers[Command.ProtocolID] = data => secure;
			Handlers[Command.PayoutStatus] = data => new byte[] { (byte)(Stock == 0 ? 0x11 : 0x10) };
			Handlers[Command.Reset] = data => null;
			Handlers[Command.TestHopper] = data => new byte[] { 0x80, 0 };
			Handlers[Command.EnableHopper] = data => null;
			Handlers[Command.DispenseCoins] = data =>
			{
				remaining = data.Last();
				paid = 0;
				return new[] { ++events };
			};
			Handlers[Command.StatusHopper] = data =>
			{
				int pay = Math.Min(Math.Min(remaining, (byte)10), Stock);
				Stock -= pay;
				remaining -= (byte)pay;
				paid += (byte)pay;
				return new byte[] { events, remaining, paid, 0 };
			};
		}
	}
}
