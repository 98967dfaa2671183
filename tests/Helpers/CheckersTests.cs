using System.IO;
using Helpers.Checkers;
using Xunit;

namespace Tests.Helpers
{
	public class CheckersTests
	{
		[Fact]
		public void CriticalFilesAreRequiredAfterDirectoriesAreMade()
		{
			using (var dir = new TestDirectory())
			{
				DirectoriesAndFilesChecker.CheckAndCreateDirectories();
				Assert.True(Directory.Exists(Path.Combine(dir.Path, "db")));

				// Без настроек клиент запускает конфигуратор
				Assert.Throws<FileNotFoundException>(() => DirectoriesAndFilesChecker.CheckCriticalFiles());
				foreach (var file in new[] { "AuthData.dat", "NetworkSettings.dat", "HardwareSettings.dat" })
					File.WriteAllText(Path.Combine(dir.Path, "config", file), "");
				DirectoriesAndFilesChecker.CheckCriticalFiles();
			}
		}
	}
}
