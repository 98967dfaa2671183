using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Helpers.Tracing;
using Microsoft.Win32;

namespace Helpers.System
{
	/// <summary>
	/// Сведения о среде выполнения.
	/// </summary>
	public static class EnviromentHelper
	{
		public static bool IsNetFramework40
		{
			get
			{
				return NetFrameworkVersion == ".NET 4.0";
			}
		}

		/// <summary>
		/// Старшая установленная версия .NET Framework по папкам в каталоге Windows.
		/// </summary>
		public static string NetFrameworkVersion
		{
			get
			{
				string version = "unknown";
				try
				{
					var frameworkDir = new DirectoryInfo("C:\\Windows\\Microsoft.NET\\Framework\\");
					DirectoryInfo[] dirs = frameworkDir.GetDirectories();
					if (dirs.Count(x => x.Name.Contains("v1.0")) != 0)
						version = ".NET 1.0";
					if (dirs.Count(x => x.Name.Contains("v1.1")) != 0)
						version = ".NET 1.1";
					if (dirs.Count(x => x.Name.Contains("v2.0")) != 0)
						version = ".NET 2.0";
					if (dirs.Count(x => x.Name.Contains("v3.0")) != 0)
						version = ".NET 3.0";
					if (dirs.Count(x => x.Name.Contains("v3.5")) != 0)
						version = ".NET 3.5";
					if (dirs.Count(x => x.Name.Contains("v4.0")) != 0)
						version = ".NET 4.0";
				}
				catch (Exception ex)
				{
					Logs.Trace(ex, TraceCategoryEnum.Core);
				}
				return version;
			}
		}
	}

	public static class MonitorSizeHelper
    {
		public static bool Is1280on1024
		{
			get
			{
				var width = SystemInformation.PrimaryMonitorSize.Width;
				var height = SystemInformation.PrimaryMonitorSize.Height;
				return ((width == 1280) && (height == 1024));
			}
		}
    }

	/// <summary>
	/// Сервисные функции для API Windows.
	/// </summary>
	public class ServiceFunctions
	{
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct TokPriv1Luid
		{
			public int Count;
			public long Luid;
			public int Attr;
		}

		internal const int SE_PRIVILEGE_ENABLED = 2, TOKEN_QUERY = 8, TOKEN_ADJUST_PRIVILEGES = 32;
		internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";

		[DllImport("kernel32.dll", EntryPoint = "GetSystemTime")]
		private static extern void GetSystemTime(ref SYSTEMTIME lpSystemTime);

		[DllImport("kernel32.dll", EntryPoint = "SetSystemTime")]
		private static extern UInt32 SetSystemTime(ref SYSTEMTIME lpSystemTime);

		[DllImport("kernel32.dll", EntryPoint = "GetTimeZoneInformation", CharSet = CharSet.Auto)]
		private static extern int GetTimeZoneInformation(out TimeZoneInformation lpTimeZoneInformation);

		[DllImport("kernel32.dll", EntryPoint = "SetTimeZoneInformation", CharSet = CharSet.Auto)]
		private static extern bool SetTimeZoneInformation(ref TimeZoneInformation lpTimeZoneInformation);

		[DllImport("advapi32.dll", EntryPoint = "InitiateSystemShutdown")]
		private static extern int InitiateSystemShutdown(
			String lpMachineName, String lpMessage, int dwTimeout, bool bForceAppsClosed, bool bRebootAfterShutdown
			);

		[DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
		internal static extern bool AdjustTokenPrivileges(
			IntPtr htok,
			bool disall,
			ref TokPriv1Luid newst,
			int len,
			IntPtr prev,
			IntPtr relen);

		[DllImport("kernel32.dll", ExactSpelling = true)]
		internal static extern IntPtr GetCurrentProcess();

		[DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
		internal static extern bool OpenProcessToken(
			IntPtr h,
			int acc,
			ref IntPtr phtok);


		[DllImport("advapi32.dll", SetLastError = true)]
		internal static extern bool LookupPrivilegeValue(string host, string name,
			ref long pluid
			);

		[DllImport("user32.dll", EntryPoint = "LockWorkStation")]
		private static extern bool LockWorkStation();

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern Int32 SendMessage(IntPtr hWnd,
							  Int32 wMsg,
							  IntPtr wParam,
							  IntPtr lParam);

		public enum DispalyMode
		{
			Turn = -1,
			TurnOff = 2
		}

		private static void SetPriv()
		{
			TokPriv1Luid tp;
			IntPtr htok = IntPtr.Zero;
			if (
				 OpenProcessToken(GetCurrentProcess(), (int)(TOKEN_QUERY | TOKEN_ADJUST_PRIVILEGES), ref htok))
			{
				tp.Count = 1;
				tp.Luid = 0;
				tp.Attr = SE_PRIVILEGE_ENABLED;

				LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tp.Luid);

				AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);

			}
		}

		public static int Halt(bool RSh, bool Force)
		{
			SetPriv();
			return InitiateSystemShutdown(null, null, 0, Force, RSh);
		}

		public static int Lock()
		{
			if (LockWorkStation())
				return 1;
			else
				return 0;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct SYSTEMTIME
		{
			public UInt16 wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct TimeZoneInformation
		{
			public int bias;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string standardName;
			public SYSTEMTIME standardDate;
			public int standardBias;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string daylightName;
			public SYSTEMTIME daylightDate;
			public int daylightBias;
		}

		private static DateTime WinterTime(DateTime currentDateTime)
		{
			var year2000 = new DateTime(2000, 01, 01);
			var GMTOffsetThisYear = year2000.Subtract(year2000.ToUniversalTime());

			var currentGMTOffset = DateTime.Now;
			var currentGMTOffsetDT = currentGMTOffset.Subtract(currentGMTOffset.ToUniversalTime());

			Logs.Message(String.Format("Текущий часовой пояс системы: GMT{0:zz}",currentGMTOffset));
			if (currentGMTOffsetDT != GMTOffsetThisYear)
				Logs.Message("Внимание! На компьютере выставлено летнее время. Производим коррекцию часов.");

			//Считаем текущее время по UTC то есть (18:59 UTC) + (4:00 GMT) = 22:59 MSK
			return currentDateTime.AddTicks(GMTOffsetThisYear.Ticks - currentGMTOffsetDT.Ticks);
		}

		public static void SetTime(DateTime serverDateTime)
		{
			serverDateTime = WinterTime(serverDateTime);
			SYSTEMTIME UTCTime = new SYSTEMTIME();
			ServiceFunctions.GetSystemTime(ref UTCTime);
			UTCTime.wMilliseconds = (UInt16)serverDateTime.Millisecond;
			UTCTime.wSecond = (UInt16)serverDateTime.Second;
			UTCTime.wMinute = (UInt16)serverDateTime.Minute;
			UTCTime.wHour = (UInt16)serverDateTime.Hour;
			UTCTime.wDay = (UInt16)serverDateTime.Day;
			UTCTime.wMonth = (UInt16)serverDateTime.Month;
			UTCTime.wYear = (UInt16)serverDateTime.Year;
			ServiceFunctions.SetSystemTime(ref UTCTime);
		}

		/// <summary>
		/// Получение текущей временной зоны.
		/// </summary>
		private static TimeZone CurrentTimeZone
		{
			get
			{
				// Возвращает текущую временную зону.
				return TimeZone.CurrentTimeZone;
			}
		}

		/// <summary>
		/// Получение структуры российской временной зоны.
		/// </summary>
		private static TimeZoneInformation GetRussianTimeZone()
		{
			TimeZoneInformation tzi = new TimeZoneInformation();

			// Получить экземпляр ключа для его последующего анализа.
			RegistryKey timeZones = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Time Zones");

			foreach (string subKeyName in timeZones.GetSubKeyNames())
			{
				// Поиск российской временной зоны в подключах.
				if (subKeyName.Contains("Russian"))
				{
					// Получение экземпляра открытого ключа.
					RegistryKey openSubKey = timeZones.OpenSubKey(subKeyName);

					// Вытягиваем из данного ключа реестра информацию, необходимую для формирования структуры.

					tzi.standardName = openSubKey.GetValue("Std").ToString();
					tzi.daylightName = openSubKey.GetValue("Dlt").ToString();

					tzi.bias = BitConverter.ToInt32((byte[])openSubKey.GetValue("TZI"), 0) - 60;

					// Возвращаем структуру.
					return tzi;
				}
			}
			return tzi;
		}

		/// <summary>
		/// Установка временной зоны.
		/// </summary>
		public static bool SetTimeZone()
		{
			TimeZoneInformation tzi = GetRussianTimeZone();
			return SetTimeZoneInformation(ref tzi);
		}

		private static int GetTimeZone(TimeZoneInformation tzi)
		{
			return GetTimeZoneInformation(out tzi);
		}

		public static void SetDisplayMode(IntPtr hWnd, DispalyMode mode)
		{
			int WM_SYSCOMMAND = 0x112;
			Int32 SC_MONITORPOWER = 0xF170;

			SendMessage(hWnd, WM_SYSCOMMAND, new IntPtr(SC_MONITORPOWER), new IntPtr((int)mode));
		}

		[DllImport("user32.dll")]
		public static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll", SetLastError = true)]
		public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);
	}

	/// <summary>
	/// Класс-обертка для работы со временными зонами и синхронизацией.
	/// </summary>
	public static class TimeZoneHelper
	{
		/// <summary>
		/// Летнее ли сейчас время?
		/// </summary>
		public static Boolean IsSummerTime
		{
			get
			{
				//Последнее воскресенье марта
				DateTime DateFrom = DateTime.Parse("01/04/" + DateTime.Now.Year.ToString()).AddDays(-1);
				for (; DateFrom.DayOfWeek != DayOfWeek.Sunday; DateFrom = DateFrom.AddDays(-1)) ;

				//Последнее воскресенье октября
				DateTime DateTo = DateTime.Parse("01/11/" + DateTime.Now.Year.ToString()).AddDays(-1);
				for (; DateTo.DayOfWeek != DayOfWeek.Sunday; DateTo = DateTo.AddDays(-1)) ;

				return ((DateFrom <= DateTime.Now) && (DateTime.Now <= DateTo));
			}
		}

		/// <summary>
		/// Используется ли обновленный часовой пояс для данного пакетного обновления?
		/// </summary>
		public static Boolean IsUpdatePacket
		{
			get
			{
				string TimeZoneInfoName = "(GMT+04:00) Волгоград, Москва, Санкт-Петербург";
				return TimeZoneInfo.Local.DisplayName.Contains(TimeZoneInfoName);
			}
		}

		public static Boolean IsAutoSyncTime
		{
			get
			{
				RegistryKey TimeServicesKey = null;
				try
				{
					TimeServicesKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\W32Time\Parameters");
					if (TimeServicesKey.GetValue("Type").ToString().ToLower() != "nosync")
						return true;
				}
				catch { }
				finally
				{
					if (TimeServicesKey != null)
						TimeServicesKey.Close();
				}
				return false;
			}
		}
	}

	public static class WindowsTweaker
	{
		[DllImport("user32.dll")]
		public static extern IntPtr FindWindow(string strClassName, string strWindowName);

		[DllImport("user32.dll")]
		public static extern IntPtr GetWindow(string strClassName, string strWindowName);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		private static void HideTaskBar()
		{
			ShowWindow(FindWindow("Shell_TrayWnd", ""), 0);
		}

		private static void ShowTaskBar()
		{
			ShowWindow(FindWindow("Shell_TrayWnd", ""), 1);
		}

		private static void HideDesktop()
		{
			ShowWindow(FindWindow("ProgMan", "Program Manager"), 0);
		}

		private static void ShowDesktop()
		{
			ShowWindow(FindWindow("ProgMan", "Program Manager"), 1);
		}

		public static void HideAll()
		{
			try
			{
				HideTaskBar();
				HideDesktop();
			}
			catch (Exception ex)
			{
				Tracing.Logs.Trace(ex, Tracing.TraceCategoryEnum.Core);
			}
		}

		public static void ShowAll()
		{
			ShowTaskBar();
			ShowDesktop();
		}

		/// <summary>
		/// Возвращает информацию об ОС пользователя
		/// </summary>
		/// <returns></returns>
		public static string GetOSInfo()
		{
			string ResultInfo = "";

			//Получение версии	
			ResultInfo += "OS:";
			ResultInfo += Environment.OSVersion.VersionString;
			ResultInfo += "; ";
			//Очистка версии 
			try
			{
				if (ResultInfo.IndexOf("Microsoft") != -1)
						ResultInfo = ResultInfo.Remove(ResultInfo.IndexOf("Microsoft"), 9);
				if (ResultInfo.IndexOf("Windows") != -1)
						ResultInfo = ResultInfo.Remove(ResultInfo.IndexOf("Windows"), 7);
				if (ResultInfo.IndexOf("Service Pack") != -1)
						ResultInfo = ResultInfo.Replace("Service Pack", "SP");
				
				ResultInfo += EnviromentHelper.NetFrameworkVersion;
			}
			catch (Exception ex)
			{
				ResultInfo += "Информация временно не может быть получена";
				Tracing.Logs.Trace(ex, Tracing.TraceCategoryEnum.Core);
				return ResultInfo;
			}
			return ResultInfo;
		}

		/// <summary>
		/// Получение информации об используемом процессоре и памяти
		/// </summary>
		/// <returns></returns>
		/// <param name="memory">возвращает объем оперативной памяти в мб</param>
		public static string GetPCConf(out long memory)
		{
			string result = "";
			memory = 0;
			try
			{
				//Получение объёма памяти
				using (var moc = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PhysicalMemory"))
				{
					ManagementObjectCollection collection = null;
					try { collection = moc.Get(); }
					catch {}
					if (collection != null)
						foreach (ManagementObject mo in collection)
						{
							memory += Convert.ToInt64(mo["Capacity"]) / 1024 / 1024;
							result += String.Format(" VM: {0} MB", Convert.ToInt64(mo["Capacity"]) / 1024 / 1024);
						}
				}
				//Получение имени процессора
				using (var moc = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Processor"))
				{
					ManagementObjectCollection collection = null;
					try { collection = moc.Get(); }
					catch {}
					if(collection != null)
						foreach (ManagementObject mo in collection)
						{
							var tmp = String.Format(" PC: {0}", mo["Name"].ToString().Replace(" ", String.Empty));
							if (!result.Contains(tmp))
								result += tmp;
						}
				}
				//Очистка параметра, удаление лишних слов
				//Удаляем производителя
				if (result.IndexOf("Процессор") != -1)
					try
					{
						result = result.Remove(result.IndexOf("Процессор"), 9);
					}
					catch { }
				//Заменяем P-
				if (result.IndexOf("Pentium") != -1)
					try
					{
						result = result.Replace("Pentium", "P");
					}
					catch { }
				//Заменяем С-
				if (result.IndexOf("Celeron") != -1)
					try
					{
						result = result.Replace("Celeron", "C");
					}
					catch { }
			}
			catch(Exception ex)
			{
				Tracing.Logs.Trace(ex, Tracing.TraceCategoryEnum.Core);
			}
			return result;
		}
	}
}
