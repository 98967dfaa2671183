using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using KitPos.Enums;
using KitPos.Helpers;

namespace Tests.CashIn
{
	/// <summary>
	/// Стенд ридера КИТ POS на pty: получив сумму, проводит банковскую сессию через хост
	/// (подключение, запись, чтение, отключение) и сообщает результат. Банк - TCP на 127.0.0.1,
	/// одобряет запрос, в котором есть сумма, а молчащий банк не отвечает, пока его не отпустят.
	/// </summary>
	internal sealed class KitPosStandIn
	{
		private static readonly Encoding Enc = Encoding.UTF8;

		private readonly TcpListener bank = new TcpListener(IPAddress.Loopback, 0);
		private byte number;
		private int step;
		private string request;
		private readonly bool answers;
		private readonly System.Threading.ManualResetEvent released = new System.Threading.ManualResetEvent(false);

		public KitPosStandIn(bool answers = true)
		{
			this.answers = answers;
			bank.Start();
			bank.BeginAcceptTcpClient(BankSession, null);
		}

		/// <summary>
		/// Что банк получил от хоста
		/// </summary>
		public string BankRequest { get; private set; }

		private void BankSession(System.IAsyncResult result)
		{
			using (var client = bank.EndAcceptTcpClient(result))
			{
				var stream = client.GetStream();
				var buffer = new byte[256];
				BankRequest = Enc.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
				if (!answers)
				{
					released.WaitOne();
					return;
				}
				var answer = Enc.GetBytes(BankRequest.StartsWith("PAY ") ? "APPROVED" : "DECLINED");
				// ответ банка приходит двумя сегментами
				stream.Write(answer, 0, 4);
				System.Threading.Thread.Sleep(2000);
				stream.Write(answer, 4, answer.Length - 4);
				stream.Read(buffer, 0, buffer.Length);
			}
			bank.Stop();
		}

		/// <summary>
		/// Отпустить молчащий банк: он закрывает соединение
		/// </summary>
		public void Release()
		{
			released.Set();
		}

		public byte[] Answer(byte[] pending)
		{
			var frames = new List<CashlessAnswer>();
			int position = 0;
			while (position < pending.Length)
			{
				if (pending[position] != (byte)StdByte.Start)
				{
					position++;
					continue;
				}
				if (pending.Length < position + 6 || pending.Length < position + 6 + pending[position + 3] + (pending[position + 4] << 8))
					return null;
				int length = 6 + pending[position + 3] + (pending[position + 4] << 8);
				frames.Add(ResponseParser.GetAnswer(pending.Skip(position).Take(length).ToArray()));
				position += length;
			}
			return frames.SelectMany(Next).ToArray();
		}

		/// <summary>
		/// Ответ ридера на кадр хоста: сумма запускает сессию, каждый ответ хоста ведет ее дальше
		/// </summary>
		private IEnumerable<byte> Next(CashlessAnswer frame)
		{
			if ((Command)frame.Type == Command.StartSession)
			{
				request = "PAY " + (frame.Data[0] + (frame.Data[1] << 8));
				step = 1;
				return Send(AnswerType.SetValue, Enc.GetBytes("PORT=" + ((IPEndPoint)bank.LocalEndpoint).Port))
					.Concat(Send(AnswerType.ServerConnect, Enc.GetBytes("https://127.0.0.1")));
			}
			if (frame.Type != AnswerType.Answer || step == 0)
				return new byte[0];
			switch (step++)
			{
				case 1:
					return frame.Data[0] == 1 ? Send(AnswerType.ServerWrite, Enc.GetBytes(request)) : Fail();
				case 2:
					return frame.Data[0] == 1 ? Send(AnswerType.ServerRead, new byte[] { 8, 0 }) : Fail();
				case 3:
					bool approved = Enc.GetString(frame.Data) == "APPROVED";
					return Send(AnswerType.ServerDisconnect, new byte[0]).Concat(Send(AnswerType.Answer, new[] { approved ? (byte)State.PaymentSuccess : (byte)State.PaymentError }));
				default:
					return new byte[0];
			}
		}

		private IEnumerable<byte> Fail()
		{
			step = 0;
			return Send(AnswerType.Answer, new[] { (byte)State.ConnectionError });
		}

		private IEnumerable<byte> Send(AnswerType type, byte[] data)
		{
			return RequestBuilder.GetRequest((Command)type, ++number, data);
		}
	}
}
