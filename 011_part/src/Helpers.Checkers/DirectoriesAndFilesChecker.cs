using System;
using System.IO;

namespace Helpers.Checkers
{
	/// <summary>
	/// Рабочие папки и критически важные файлы в рабочей директории (пути те же, что в Core.Store.SerializePathHelper)
	/// </summary>
	public static class DirectoriesAndFilesChecker
	{
		private static readonly string[] Directories = { "config", "settings", "db", "repository", "temp", Path.Combine("content", "banners"), "qr" };

		private static readonly string[] CriticalFiles = { "AuthData.dat", "NetworkSettings.dat", "HardwareSettings.dat" };

		public static void CheckAndCreateDirectories()
		{
			foreach (var directory in Directories)
				Directory.CreateDirectory(Path.Combine(Environment.CurrentDirectory, directory));
		}

		/// <summary>
		/// Выбрасывает FileNotFoundException, если нет файла настроек, без которого клиент не работает
		/// </summary>
		public static void CheckCriticalFiles()
		{
			foreach (var file in CriticalFiles)
			{
				string path = Path.Combine(Environment.CurrentDirectory, "config", file);
				if (!File.Exists(path))
					throw new FileNotFoundException(string.Format("Файл {0} не найден", path), path);
			}
		}
	}
}
