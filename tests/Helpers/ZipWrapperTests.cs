using System.IO;
using Helpers.Helpers;
using Xunit;

namespace Tests.Helpers
{
	public class ZipWrapperTests
	{
		[Fact]
		public void CompressedFileExtractsIntoDirectory()
		{
			using (var dir = new TestDirectory())
			{
				string file = Path.Combine(dir.Path, "update.txt");
				File.WriteAllText(file, "версия 4.7.9.44");

				Assert.True(ZipWrapper.Compress(file));
				Assert.True(ZipWrapper.CheckZip(file + ".zip"));

				string target = Path.Combine(dir.Path, "out");
				Assert.True(ZipWrapper.Extract(file + ".zip", target));
				Assert.Equal("версия 4.7.9.44", File.ReadAllText(Path.Combine(target, "update.txt")));
			}
		}
	}
}
