using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Helpers.Tracing;
using Microsoft.Win32;


namespace Helpers.Text
{
	public static class TranslitConverter
	{
		private static Dictionary<String, String> EtoR;
		private static Dictionary<String, String> RtoE;

		static TranslitConverter()
		{
			EtoR = new Dictionary<String, String>();
			EtoR.Add("a", "а");
			EtoR.Add("b", "б");
			EtoR.Add("v", "в");
			EtoR.Add("w", "в");
			EtoR.Add("g", "г");
			EtoR.Add("d", "д");
			EtoR.Add("e", "е");
			EtoR.Add("yo", "ё");
			EtoR.Add("jo", "ё");
			EtoR.Add("io", "ё");
			EtoR.Add("zh", "ж");
			EtoR.Add("j", "ж");
			EtoR.Add("z", "з");
			EtoR.Add("i", "и");
			EtoR.Add("k", "к");
			EtoR.Add("l", "л");
			EtoR.Add("m", "м");
			EtoR.Add("n", "н");
			EtoR.Add("o", "о");
			EtoR.Add("p", "п");
			EtoR.Add("r", "р");
			EtoR.Add("s", "с");
			EtoR.Add("t", "т");
			EtoR.Add("u", "у");
			EtoR.Add("f", "ф");
			EtoR.Add("h", "х");
			EtoR.Add("kh", "х");
			EtoR.Add("c", "ц");
			EtoR.Add("tc", "ц");
			EtoR.Add("ch", "ч");
			EtoR.Add("sh", "ш");
			EtoR.Add("sch", "щ");
			EtoR.Add("y", "ы");
			EtoR.Add("'", "ь");
			EtoR.Add("yu", "ю");
			EtoR.Add("ju", "ю");
			EtoR.Add("iu", "ю");
			EtoR.Add("ya", "я");

			RtoE = new Dictionary<String, String>();
			RtoE.Add("а", "a");
			RtoE.Add("б", "b");
			RtoE.Add("в", "v");
			RtoE.Add("г", "g");
			RtoE.Add("д", "d");
			RtoE.Add("е", "e");
			RtoE.Add("ё", "jo");
			RtoE.Add("ж", "zh");
			RtoE.Add("з", "z");
			RtoE.Add("и", "i");
			RtoE.Add("к", "k");
			RtoE.Add("л", "l");
			RtoE.Add("м", "m");
			RtoE.Add("н", "n");
			RtoE.Add("о", "o");
			RtoE.Add("п", "p");
			RtoE.Add("р", "r");
			RtoE.Add("с", "s");
			RtoE.Add("т", "t");
			RtoE.Add("у", "u");
			RtoE.Add("ф", "f");
			RtoE.Add("х", "h");
			RtoE.Add("ц", "c");
			RtoE.Add("ч", "ch");
			RtoE.Add("ш", "sh");
			RtoE.Add("щ", "sch");
			RtoE.Add("ъ", "'");
			RtoE.Add("ы", "y");
			RtoE.Add("ь", "'");
			RtoE.Add("ю", "iu");
			RtoE.Add("я", "ya");
		}

		public static Boolean ConvertWord(String input, out String output)
		{
			output = String.Empty;
			Boolean IsEN = false;
			char[] chars = input.ToLower().ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				Boolean isLatin = chars[i] >= 'a' && chars[i] <= 'z';
				if (i == 0)
				{
					if (isLatin)
						IsEN = true;
				}
				else
					if (isLatin != IsEN)
						return false;
			}
			if (IsEN)
				return ConvertWordToRussian(input, out output);
			else
				return ConvertWordToEnglish(input, out output);
		}

		public static Boolean ConvertWordToRussian(String engWord, out String rusWord)
		{
			String Text = rusWord = String.Empty;
			engWord = engWord.ToLower().Replace(" ", String.Empty);
			Boolean err = false;
			while (!err && engWord.Length > 0)
			{
				if (engWord.Length >= 3 && TryToConvertCharEtoR(SubStr(3, engWord), out Text))
				{
					engWord = engWord.Substring(3, engWord.Length - 3);
					rusWord += Text;
				}
				else
					if (engWord.Length >= 2 && TryToConvertCharEtoR(SubStr(2, engWord), out Text))
					{
						engWord = engWord.Substring(2, engWord.Length - 2);
						rusWord += Text;
					}
					else
						if (engWord.Length >= 1 && TryToConvertCharEtoR(SubStr(1, engWord), out Text))
						{
							engWord = engWord.Substring(1, engWord.Length - 1);
							rusWord += Text;
						}
						else
							err = true;
			}

			if (err)
			{
				rusWord = String.Empty;
				return false;
			}
			return true;
		}

		public static Boolean ConvertWordToEnglish(String rusWord, out String engWord)
		{
			String Text = engWord = String.Empty;
			rusWord = rusWord.ToLower().Replace(" ", String.Empty);
			Boolean err = false;
			while (!err && rusWord.Length > 0)
			{
				if (rusWord.Length >= 1 && TryToConvertCharRtoE(SubStr(1, rusWord), out Text))
				{
					rusWord = rusWord.Substring(1, rusWord.Length - 1);
					engWord += Text;
				}
				else
					err = true;
			}

			if (err)
			{
				engWord = String.Empty;
				return false;
			}

			return true;
		}

		private static string SubStr(int c, string s)
		{
			return s.Substring(0, c);
		}

		private static Boolean TryToConvertCharEtoR(String Eng, out String Rus)
		{
			Rus = String.Empty;
			return EtoR.TryGetValue(Eng, out Rus);
		}

		private static Boolean TryToConvertCharRtoE(String Rus, out String Eng)
		{
			Eng = String.Empty;
			return RtoE.TryGetValue(Rus, out Eng);
		}
	}
}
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
namespace Helpers.Parsers
{
	/// <summary>
	/// Класс, который нужен, чтобы выдернуть конкретный параметр из строки параметров установочного диска.
	/// </summary>
	public class AttributesParser
	{
		/// <summary>
		/// Строка параметров полученная из установочного диска 
		/// (то есть все, что стоит после пути до установочного exe-шника
		/// </summary>
		protected string Source { get; set; }

		/// <summary>
		/// Класс, который нужен, чтобы выдернуть конкретный параметр из строки параметров установочного диска.
		/// </summary>
		/// <param name="source">Строка параметров полученная из установочного диска 
		/// (то есть все, что стоит после пути до установочного exe-шника</param>
		public AttributesParser(string source)
		{
			Source = source.Trim();
		}

		/// <summary>
		/// Получение значения требуемого параметра из строки
		/// </summary>
		/// <param name="paramName">Имя параметра, значение которого требуется вытащить из строки</param>
		/// <returns>Значение параметра, либо значение по умолчанию</returns>
		public string GetParamValue(string paramName)
		{
			string result = string.Empty;
			paramName += "=";
			try
			{
				int start = Source.IndexOf(paramName);
				if (start != -1)
				{
					start += paramName.Length + 1;
					int end = Source.IndexOf("\"", start);
					if (end != -1)
						result = Source.Substring(start, end - start);
				}
			}
			catch { }
			return result;
		}
	}

	/// <summary>
	/// Простая функция разбора параметров
	/// </summary>
	public static class SimpleParser
    {
		public static String[] Parse(String source)
		{
			List<String> splited_params = new List<String>();
			int dot;
			int i = -1;
			do
			{
				dot = i + 1;
				i = source.IndexOf(";", dot);
				if (i == -1)
					i = source.Length;
				String Param = source.Substring(dot, i - dot).TrimStart(new char[] { }).TrimEnd(new char[] { });
				if (!String.IsNullOrEmpty(Param))
					splited_params.Add(Param);
			} while (i != source.Length);

			return splited_params.ToArray();
		}
    }

	/// <summary>
	/// Класс, который нужен, чтобы выдернуть конкретный параметр из строки параметров установочного диска.
	/// </summary>
	public class StringParser
	{
		/// <summary>
		/// Строка параметров полученная из установочного диска 
		/// (то есть все, что стоит после пути до установочного exe-шника
		/// </summary>
		protected string Source { get; set; }

		/// <summary>
		/// Класс, который нужен, чтобы выдернуть конкретный параметр из строки параметров установочного диска.
		/// </summary>
		/// <param name="source">Строка параметров полученная из установочного диска 
		/// (то есть все, что стоит после пути до установочного exe-шника</param>
		public StringParser(string source)
		{
			Source = source.Trim();
		}

		/// <summary>
		/// Получение значения требуемого параметра из строки
		/// </summary>
		/// <param name="paramName">Имя параметра, значение которого требуется вытащить из строки</param>
		/// <returns>Значение параметра, либо значение по умолчанию</returns>
		public string GetParamValue(string paramName)
		{
			string result;
			string FindPattern = paramName + "=";
			try
			{
				int start = Source.IndexOf(FindPattern);

				if (start == -1)
					return null;

				if (start != 0)
				{
					// Если параметр Source не начинается с искомого параметра,
					// то ищем его после разделителя ";".
					// Иначе пропускаем.
					start = Source.IndexOf(";" + FindPattern);

					if (start == -1)
						return null;

					start++;
				}

				start += FindPattern.Length;
				// Если в строке не нашелся конец, или значение параметра является
				// последним параметром в строке, то его конца считаем конец строки.
				int end = (Source.IndexOf(';', start));
				end = end == -1 ? Source.Length : end;
				//Вычисление длины нужной строки
				int length = end - start;
				result = Source.Substring(start, length);
			}
			catch
			{
				result = null;
			}

			return result;
		}

		public string GetLastValue(string paramName)
		{
			string result;
			string FindPattern = paramName + "=";
			try
			{
				int start = Source.IndexOf(FindPattern);

				if (start == -1)
					return null;

				start += FindPattern.Length;
				//Поиск хеша
				int end = Source.IndexOf("hash=", start);
				end = end == -1 ? Source.Length : end;
				//Вычисление длины нужной строки
				int length = end - start - (end == Source.Length ? 0 : 1);
				result = Source.Substring(start, length);
			}
			catch
			{
				result = null;
			}

			return result;
		}
	}

}
namespace Helpers.Helpers
{
	public static class CollectionHelper<T>
	{
		private static Random Randomizer { get; set; }

		static CollectionHelper()
		{
			Randomizer = new Random(DateTime.Now.Millisecond + DateTime.Now.Second * 1000); 
		}

		public static List<T> Mix(List<T> items)
		{
			if (items == null || items.Count == 0) return items;
			var HashList = new List<Int32>();
			var result = new List<T>();
			while (result.Count != items.Count)
			{
				int rnd_num = Randomizer.Next(0, items.Count);
				if (!HashList.Contains(rnd_num))
				{
					result.Add(items[rnd_num]);
					HashList.Add(rnd_num);
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Сервисные функции для работы с ошибками
	/// </summary>
    public static class ExceptionHelper
    {
		/// <summary>
		/// Перевод эксепшена в строку, включая внутренние эксепшены
		/// </summary>
		/// <param name="exception">Исключение, для которого надо получить строковое представление</param>
		/// <returns>Строковое представление</returns>
		public static string ExceptionToString(Exception exception)
		{
			if (exception == null) return String.Empty;
			return exception.Message + Environment.NewLine + ExceptionToString(exception.InnerException);
		}
    }

	/// <summary>
	/// Класс-обертка функционала для работы с архивами
	/// </summary>
	public static class ZipWrapper
	{
		/// <summary>
		/// Метод распаковки архива в текущую папку.
		/// Результат - логическое значение, указывающее, 
		/// были ли ошибки при разархивации
		/// </summary>
		/// <param name="fname">Полный путь к архиву, 
		///	сожержащему разархивируемые файлы</param>
		/// <returns>true - успех, false - неудача</returns>
		public static bool Extract(string fname)
		{
			Ionic.Zip.ZipFile zip = null;
			try
			{
				zip = new Ionic.Zip.ZipFile(fname);
				string currentDirectory = Directory.GetCurrentDirectory();
				foreach (Ionic.Zip.ZipEntry e in zip.Entries)
				{
					if (!IsInsideDirectory(currentDirectory, e.FileName))
						return false;
					e.Extract(Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
				}
			}
			catch
			{
				return false;
			}
			finally
			{
				if (zip != null)
					zip.Dispose();
			}

			return true;
		}

		/// <summary>
		/// Метод распаковки архива в папку, переданную в качестве 2-го параметра.
		/// Результат - логическое значение, указывающее,
		/// были ли ошибки при разархивации
		/// </summary>
		/// <param name="fname">Полный путь к архиву, 
		///	сожержащему разархивируемые файлы</param>
		/// <param name="baseDirectory">В какую папку распаковать,
		/// если не указано - то в папку архива.</param>
		/// <returns>true - успех, false - неудача</returns>
		public static bool Extract(string fname, string baseDirectory)
		{
			Ionic.Zip.ZipFile zip = null;
			try
			{
				zip = new Ionic.Zip.ZipFile(fname);
				foreach (Ionic.Zip.ZipEntry e in zip.Entries)
				{
					if (baseDirectory == String.Empty)
					{
						int p = fname.LastIndexOf("/");
						if (p == -1)
							p = fname.LastIndexOf("\\");
						baseDirectory = fname.Substring(0, p) + "\\";
					}
					if (!IsInsideDirectory(baseDirectory, e.FileName))
						return false;
					e.Extract(baseDirectory, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
				}
			}
			catch
			{
				return false;
			}
			finally
			{
				if (zip != null)
					zip.Dispose();
			}
			return true;
		}

		private static bool IsInsideDirectory(string baseDirectory, string entryName)
		{
			string basePath = Path.GetFullPath(baseDirectory);
			if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				basePath += Path.DirectorySeparatorChar;
			string target = Path.GetFullPath(Path.Combine(basePath, entryName));
			return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		
		/// <summary>
		/// Метод упаковки одной скачаной игры (не дистрибутива) 
		/// Результат - логическое значение, указывающее,
		/// были ли ошибки при упаковке 
		/// </summary>
		/// <param name="dname">Имя директории, содержащий игру, 
		///	который будет упакован.</param>
		/// <returns>true - успех, false - неудача</returns>
		public static bool DirectoryCompress(string dname)
		{
			Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile();
			try
			{
				zip.CompressionLevel = Ionic.Zlib.CompressionLevel.Level9;
				
				zip.AddDirectory(dname);
				string des = dname.Substring(dname.LastIndexOf("\\") + 1);
				if (des.LastIndexOf("/") != -1)
					des = des.Substring(des.LastIndexOf("/") + 1);
				if (File.Exists(dname + ".zip"))
					File.Delete(dname + ".zip");
				zip.Name = des + ".zip";
				zip.Save(dname + ".zip");
			}
			catch
			{
				return false;
			}
			finally
			{
				if (zip != null)
					zip.Dispose();
			}

			return true;
		}


		/// <summary>
		/// Метод упаковки одной скачаной игры (не дистрибутива) 
		/// Результат - логическое значение, указывающее,
		/// были ли ошибки при упаковке 
		/// В сборку включаются файлы размером более 2 Гб
		/// </summary>
		/// <param name="dname">Имя директории, содержащий игру, 
		///	который будет упакован, включая файлы более 2Гб длиной.</param>
		/// <returns>true - успех, false - неудача</returns>
		public static bool DirectoryBigFileCompress(string dname)
		{
			Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile();
			try
			{
				zip.CompressionLevel = Ionic.Zlib.CompressionLevel.Level9;
				zip.UseZip64WhenSaving = Ionic.Zip.Zip64Option.Always;

				zip.AddDirectory(dname);
				string des = dname.Substring(dname.LastIndexOf("\\") + 1);
				if (des.LastIndexOf("/") != -1)
					des = des.Substring(des.LastIndexOf("/") + 1);
				if (File.Exists(dname + ".zip"))
					File.Delete(dname + ".zip");
				zip.Name = des + ".zip";
				zip.Save(dname + ".zip");
			}
			catch
			{
				return false;
			}
			finally
			{
				if (zip != null)
					zip.Dispose();
			}

			return true;
		}

		/// <summary>
		/// Метод упаковки одной скачаной игры (не дистрибутива) 
		/// Результат - логическое значение, указывающее,
		/// были ли ошибки при упаковке 
		/// </summary>
		/// <param name="fname">Имя файла, который будет упакован. 
		///	В файле не должно быть папок, то есть он должен 
		///	находиться внутри архива в корне</param>
		/// <returns>true - успех, false - неудача</returns>
		public static bool Compress(string fname)
		{
			Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile();
			try
			{
				zip.CompressionLevel = Ionic.Zlib.CompressionLevel.Level9;
				zip.AddFile(fname);
				string des = fname.Substring(fname.LastIndexOf("\\") + 1);
				if (des.LastIndexOf("/") != -1)
					des = des.Substring(des.LastIndexOf("/") + 1);
				if (File.Exists(fname + ".zip"))
					File.Delete(fname + ".zip");
				if (zip.Entries.Count == 1)
				{
					zip.Entries.First().FileName = des;
					zip.Name = des + ".zip";
					zip.Save(fname + ".zip");
				}
				else
				{
					throw new Exception();
				}

			}
			catch
			{
				return false; 
			}
			finally
			{
				if (zip != null) 
					zip.Dispose();
			}
			return true;
		}

		/// <summary>
		/// Функция проверки целостности архива.
		/// </summary>
		/// <param name="fname">Полный путь к архиву</param>
		/// <returns>
		///	true - архив корректен
		///	false - архив поврежден или не может быть прочитан
		/// </returns>
		public static Boolean CheckZip(String fname)
		{
			Boolean result = false;
			try
			{
				result = Ionic.Zip.ZipFile.CheckZip(fname);
			}
			catch
			{
				return false;
			}
			return result;
		}
	}
}
