using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Пустая рабочая директория на время теста: программа пишет всё относительно текущей директории
	/// </summary>
	public sealed class TestDirectory : IDisposable
	{
		private readonly string previous = Environment.CurrentDirectory;

		public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));

		public TestDirectory()
		{
			Directory.CreateDirectory(Path);
			Environment.CurrentDirectory = Path;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = previous;
			Directory.Delete(Path, true);
		}
	}
}
