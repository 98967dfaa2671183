using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Tests.Serial
{
	/// <summary>
	/// Стенд последовательного устройства: пара pty (socat). Драйвер открывает DevicePort как свой COM-порт,
	/// тест читает байты драйвера с другого конца и отвечает на запросы, заданные в Reply.
	/// </summary>
	public sealed class PtyPair : IDisposable
	{
		private readonly string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		private readonly Process socat;
		private readonly FileStream far;
		private readonly List<byte> received = new List<byte>();
		private readonly List<byte> pending = new List<byte>();
		private readonly List<KeyValuePair<byte[], byte[]>> replies = new List<KeyValuePair<byte[], byte[]>>();

		public PtyPair()
		{
			Directory.CreateDirectory(directory);
			DevicePort = Path.Combine(directory, "device");
			string farPort = Path.Combine(directory, "far");
			socat = Process.Start(new ProcessStartInfo("socat", string.Format("pty,rawer,link={0} pty,rawer,link={1}", DevicePort, farPort)) { UseShellExecute = false });
			for (int i = 0; i < 100 && !(File.Exists(DevicePort) && File.Exists(farPort)); i++)
				Thread.Sleep(50);
			// Буфер в 1 байт: буферизованный FileStream Mono на pty пишет обратно прочитанное
			far = new FileStream(farPort, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
			new Thread(ReadLoop) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Имя порта для драйвера
		/// </summary>
		public string DevicePort { get; private set; }

		/// <summary>
		/// Всё, что драйвер записал в порт
		/// </summary>
		public byte[] Received
		{
			get { lock (received) return received.ToArray(); }
		}

		/// <summary>
		/// Устройство, отвечающее на целые запросы: получает байты после последнего ответа,
		/// возвращает ответ или null, пока запрос не дочитан
		/// </summary>
		public Func<byte[], byte[]> Responder { get; set; }

		/// <summary>
		/// Когда принятые байты кончаются запросом query, устройство отвечает answer
		/// </summary>
		public void Reply(byte[] query, byte[] answer)
		{
			lock (received)
			{
				replies.RemoveAll(r => r.Key.SequenceEqual(query));
				replies.Add(new KeyValuePair<byte[], byte[]>(query, answer));
			}
		}

		/// <summary>
		/// Ждет, пока в принятых байтах не появится последовательность
		/// </summary>
		public bool WaitFor(byte[] sequence, int timeoutMs = 5000)
		{
			for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < timeoutMs; Thread.Sleep(20))
			{
				if (IndexOf(Received, sequence) >= 0)
					return true;
			}
			return false;
		}

		public static int IndexOf(byte[] data, byte[] sequence, int start = 0)
		{
			for (int i = start; i <= data.Length - sequence.Length; i++)
				if (data.Skip(i).Take(sequence.Length).SequenceEqual(sequence))
					return i;
			return -1;
		}

		private void ReadLoop()
		{
			var buffer = new byte[256];
			try
			{
				int count;
				while ((count = far.Read(buffer, 0, buffer.Length)) > 0)
				{
					byte[] answer = null;
					lock (received)
					{
						received.AddRange(buffer.Take(count));
						pending.AddRange(buffer.Take(count));
						if (Responder != null)
							answer = Responder(pending.ToArray());
						foreach (var reply in replies)
							if (pending.Count >= reply.Key.Length && pending.Skip(pending.Count - reply.Key.Length).SequenceEqual(reply.Key))
								answer = reply.Value;
						if (answer != null)
							pending.Clear();
					}
					if (answer != null)
						far.Write(answer, 0, answer.Length);
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		public void Dispose()
		{
			if (!socat.HasExited)
				socat.Kill();
			socat.WaitForExit();
			far.Dispose();
			Directory.Delete(directory, true);
		}
	}
}
