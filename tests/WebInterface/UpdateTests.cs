using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Helpers.Helpers;
using Update;
using Update.Logic;
using Update.Model;
using Xunit;

namespace Tests.WebInterface
{
	public class UpdateTests
	{
		[Fact]
		public void FileManagerCopiesAndClears()
		{
			using (var dir = new TestDirectory())
			{
				string from = Path.Combine(dir.Path, "temp"), to = Path.Combine(dir.Path, "banners");
				Directory.CreateDirectory(from);
				File.WriteAllText(Path.Combine(from, "banner1.png"), "1");
				File.WriteAllText(Path.Combine(from, "banner2.png"), "2");

				Assert.True(FileManager.CopyFiles(from, to));
				FileManager.ClearDirectory(from);

				Assert.Empty(Directory.GetFiles(from));
				Assert.Equal("2", File.ReadAllText(Path.Combine(to, "banner2.png")));
				Assert.False(FileManager.CopyFiles(Path.Combine(dir.Path, "none"), to));
			}
		}

		[Fact]
		public void UpdaterDownloadsVersionAndBannersOverFtp()
		{
			using (var dir = new TestDirectory())
			{
				// Каталог версии на FTP: архив update.zip
				string version = Path.Combine(dir.Path, "ftp", "4.7.9.45");
				Directory.CreateDirectory(version);
				string program = Path.Combine(version, "update");
				File.WriteAllText(program, "новая версия");
				Assert.True(ZipWrapper.Compress(program));
				File.Move(program + ".zip", Path.Combine(version, "update.zip"));
				File.WriteAllText(Path.Combine(version, "banner1.png"), "баннер");

				int port = FreePort();
				using (var ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3", string.Format("-m pyftpdlib -i 127.0.0.1 -p {0} -d \"{1}\" -u kiosk -P secret", port, Path.Combine(dir.Path, "ftp"))) { UseShellExecute = false, RedirectStandardError = true }))
				{
					try
					{
						for (int i = 0; i < 50 && !Listening(port); i++)
							Thread.Sleep(100);
						var updater = new Updater(new SignatureConfiguration(3, "4.7.9.45", "127.0.0.1:" + port, "kiosk", "secret"));

						bool actualVersion;
						Assert.True(updater.Update(out actualVersion));
						Assert.True(actualVersion);
						Assert.Equal("новая версия", File.ReadAllText(Path.Combine(dir.Path, "temp", "update", "update")));

						Assert.True(updater.UpdateAdv(new List<string> { "banner1.png" }));
						Assert.Equal("баннер", File.ReadAllText(Path.Combine(dir.Path, "temp", "banner1.png")));
						Assert.False(updater.UpdateAdv(new List<string> { "banner9.png" }));
					}
					finally
					{
						ftp.Kill();
					}
				}
			}
		}

		private static int FreePort()
		{
			var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
			listener.Start();
			int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		private static bool Listening(int port)
		{
			try
			{
				using (new TcpClient("127.0.0.1", port))
					return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}
	}
}
