using System.Drawing.Printing;
using System.Linq;
using System.Management;
using System.Printing;

namespace WinPrinter
{
	public static class WindowsPrinterHelper
	{
		public static bool PrinterIsExist => PrinterSettings.InstalledPrinters.Count != 0;

		public static string DefaultPrinterName
		{
			get
			{
				if (!PrinterIsExist)
				{
					return string.Empty;
				}

				return new PrinterSettings().PrinterName;
			}
		}

		public static bool IsEnable
		{
			get
			{
				var selectQuery = new SelectQuery();
				var managementScope = new ManagementScope(ManagementPath.DefaultPath);
				managementScope.Connect();
				var printerName = DefaultPrinterName.Replace("\\", "\\\\").Replace("'", "\\'");
				selectQuery.QueryString = $"SELECT * FROM Win32_Printer WHERE Name = '{printerName}'";
				var managementObjectSearcher = new ManagementObjectSearcher(managementScope, selectQuery);
				var enumerator = managementObjectSearcher.Get().GetEnumerator();
				while (enumerator.MoveNext())
				{
					var propertyDataCollection = enumerator.Current.Properties.GetEnumerator();
					while (propertyDataCollection.MoveNext())
					{
						if (propertyDataCollection.Current.Name.ToLower() == "workoffline")
						{
							return !(bool)propertyDataCollection.Current.Value;
						}
					}
				}

				throw new System.Exception();
			}
		}

		public static bool PrintQueueIsEmpty
		{
			get
			{
				var localPrintServer = new LocalPrintServer();
				var defaultPrintQueue = localPrintServer.DefaultPrintQueue;
				var printJobInfoCollection = defaultPrintQueue.GetPrintJobInfoCollection();
				return printJobInfoCollection.Count() == 0;
			}
		}
	}
}
