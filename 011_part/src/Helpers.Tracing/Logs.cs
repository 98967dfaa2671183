using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace Helpers.Tracing
{
	/// <summary>
	/// Лог программы: файл logs/yyyy-MM-dd.log в рабочей директории. Никогда не выбрасывает исключений.
	/// </summary>
	public static class Logs
	{
		/// <summary>
		/// Сколько дней хранятся файлы лога
		/// </summary>
		private const int KEEP_DAYS = 30;

		private static readonly object locker = new object();

		/// <summary>
		/// Срабатывает при добавлении строки в лог
		/// </summary>
		public static event Action<String> OnAddingMessage;

		private static string LogDirectory
		{
			get { return Path.Combine(Environment.CurrentDirectory, "logs"); }
		}

		private static string CurrentLogFile
		{
			get { return Path.Combine(LogDirectory, DateTime.Now.ToString("yyyy-MM-dd") + ".log"); }
		}

		public static void Message(string message)
		{
			Trace(message, TraceCategoryEnum.Info);
		}

		/// <summary>
		/// Запись сообщения в лог без ожидания
		/// </summary>
		public static void AsyncMessage(string message)
		{
			ThreadPool.QueueUserWorkItem(state => Message(message));
		}

		public static void Trace(string message, TraceCategoryEnum category = TraceCategoryEnum.Info)
		{
			Write(category, message);
		}

		public static void Trace(Exception ex, TraceCategoryEnum category = TraceCategoryEnum.Error)
		{
			Write(category, Convert.ToString(ex));
		}

		public static void Trace(string message, Exception ex, TraceCategoryEnum category = TraceCategoryEnum.Error)
		{
			Write(category, message + Environment.NewLine + ex);
		}

		public static void Error(Exception ex, string message)
		{
			Trace(message, ex, TraceCategoryEnum.Error);
		}

		/// <summary>
		/// Последние строки сегодняшнего лога
		/// </summary>
		public static string GetCurrentLogText(int maxLines)
		{
			try
			{
				lock (locker)
				{
					if (!File.Exists(CurrentLogFile))
						return String.Empty;
					string[] lines = File.ReadAllLines(CurrentLogFile);
					return String.Concat(lines.Skip(Math.Max(0, lines.Length - maxLines)).Select(l => l + Environment.NewLine));
				}
			}
			catch
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// Удаление файлов лога старше KEEP_DAYS дней
		/// </summary>
		public static void ClearLogs()
		{
			try
			{
				lock (locker)
				{
					if (!Directory.Exists(LogDirectory))
						return;
					foreach (var file in new DirectoryInfo(LogDirectory).GetFiles("*.log"))
					{
						if (file.LastWriteTime < DateTime.Now.AddDays(-KEEP_DAYS))
							file.Delete();
					}
				}
			}
			catch
			{
			}
		}

		private static void Write(TraceCategoryEnum category, string text)
		{
			string line = String.Format("{0:HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, category, text, Environment.NewLine);
			try
			{
				lock (locker)
				{
					Directory.CreateDirectory(LogDirectory);
					File.AppendAllText(CurrentLogFile, line);
				}
			}
			catch
			{
			}

			try
			{
				var handler = OnAddingMessage;
				if (handler != null)
					handler(line);
			}
			catch
			{
			}
		}
	}
}
