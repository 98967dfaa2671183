// Stand-in for Satellite, the outside watchdog program that the kiosk starts beside itself. It hosts the kiosk's
// satellite contract on net.pipe://localhost/SatelliteService and does what the kiosk asks of it: RestartMe closes
// ZenneTro.exe and starts it again (after an update, first putting the unpacked temp/update over the program folder
// and keeping the replaced files in reserv/), FromReserv puts reserv/ back and restarts. It does not watch the kiosk.
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using WebInterface.NetNamedPipe;

namespace Satellite
{
	public static class Program
	{
		private static readonly string ProgramDirectory = AppDomain.CurrentDomain.BaseDirectory;

		public static void Main(string[] args)
		{
			var service = new NetNamedPipeServiceSatellite();
			service.OnRestart += afterUpdate => Restart(afterUpdate ? Path.Combine(ProgramDirectory, "temp", "update") : null, true);
			service.OnFromReserv += () => Restart(Path.Combine(ProgramDirectory, "reserv"), false);

			using (var host = new ServiceHost(service))
			{
				host.AddServiceEndpoint(typeof(INetNamedPipeServiceSatellite), new NetNamedPipeBinding(NetNamedPipeSecurityMode.None), new Uri("net.pipe://localhost/SatelliteService"));
				host.Open();
				Console.WriteLine("Satellite: net.pipe://localhost/SatelliteService");
				Thread.Sleep(Timeout.Infinite);
			}
		}

		/// <summary>
		/// Закрывает киоск, кладет файлы из source поверх каталога программы (заменяемые — в reserv, если keepReserv)
		/// и запускает киоск снова
		/// </summary>
		private static void Restart(string source, bool keepReserv)
		{
			foreach (Process kiosk in Process.GetProcessesByName("ZenneTro"))
			{
				kiosk.Kill();
				kiosk.WaitForExit();
			}

			if (source != null && Directory.Exists(source))
			{
				foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
				{
					string relative = file.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar);
					string target = Path.Combine(ProgramDirectory, relative);
					if (keepReserv && File.Exists(target))
					{
						string saved = Path.Combine(ProgramDirectory, "reserv", relative);
						Directory.CreateDirectory(Path.GetDirectoryName(saved));
						File.Copy(target, saved, true);
					}
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.Copy(file, target, true);
				}
			}

			Process.Start(new ProcessStartInfo(Path.Combine(ProgramDirectory, "ZenneTro.exe")) { WorkingDirectory = ProgramDirectory });
		}
	}
}
