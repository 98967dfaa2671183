using System;
using System.IO;
using Helpers.Checkers;

namespace Tests.Core
{
	/// <summary>
	/// Рабочая директория ядра. Ядро запоминает пути к БД и настройкам при первом обращении (static readonly),
	/// а обертки инициализируются один раз на процесс, поэтому директория одна на прогон, новая и пустая
	/// </summary>
	public sealed class CoreDirectory : IDisposable
	{
		private static readonly string Root = Create();

		private readonly string previous = Environment.CurrentDirectory;

		public CoreDirectory()
		{
			Environment.CurrentDirectory = Root;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = previous;
		}

		private static string Create()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			string previous = Environment.CurrentDirectory;
			Environment.CurrentDirectory = path;
			DirectoriesAndFilesChecker.CheckAndCreateDirectories();
			Environment.CurrentDirectory = previous;
			AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(path, true);
			return path;
		}
	}
}
