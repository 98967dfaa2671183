using System;
using System.Management;

namespace Helpers.Crypto
{
	public static class UniqueKeyHelper
	{
		/// <summary>
		/// Ключ машины: серийные номера материнской платы и процессора, иначе имя компьютера
		/// </summary>
		public static string GetUniqueMachineKey()
		{
			string key = String.Empty;
			try
			{
				foreach (var query in new[] { "SELECT SerialNumber FROM Win32_BaseBoard", "SELECT ProcessorId FROM Win32_Processor" })
				{
					using (var searcher = new ManagementObjectSearcher(query))
					{
						foreach (ManagementObject mo in searcher.Get())
						{
							foreach (PropertyData property in mo.Properties)
								key += property.Value;
						}
					}
				}
			}
			catch
			{
				key = String.Empty;
			}
			return String.IsNullOrEmpty(key) ? Environment.MachineName : key;
		}
	}
}
