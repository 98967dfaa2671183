using System;
using System.IO;
using Helpers.Tracing;
using Xunit;

namespace Tests.Helpers
{
	public class LogsTests
	{
		[Fact]
		public void MessageReachesLogFileAndEvent()
		{
			using (var dir = new TestDirectory())
			{
				string raised = null;
				Action<string> handler = line => raised = line;
				Logs.OnAddingMessage += handler;
				try
				{
					Logs.Trace("Нет ответа от порта", new TimeoutException("COM3"), TraceCategoryEnum.HARDWARE);
					Logs.Message("Запуcк программы");
				}
				finally
				{
					Logs.OnAddingMessage -= handler;
				}

				string text = File.ReadAllText(Path.Combine(dir.Path, "logs", DateTime.Now.ToString("yyyy-MM-dd") + ".log"));
				Assert.Contains("Нет ответа от порта", text);
				Assert.Contains("System.TimeoutException: COM3", text);
				Assert.EndsWith(raised, text);
				Assert.Contains("Запуcк программы", raised);
				// Панель администратора показывает хвост лога и дописывает к нему строки из события
				Assert.Equal(raised, Logs.GetCurrentLogText(1));
			}
		}

		[Fact]
		public void ClearLogsRemovesOnlyOldFiles()
		{
			using (var dir = new TestDirectory())
			{
				Logs.Message("сегодня");
				string old = Path.Combine(dir.Path, "logs", "2000-01-01.log");
				File.WriteAllText(old, "старый лог");
				File.SetLastWriteTime(old, DateTime.Now.AddDays(-100));

				Logs.ClearLogs();

				Assert.False(File.Exists(old));
				Assert.Contains("сегодня", Logs.GetCurrentLogText(500));
			}
		}
	}
}
