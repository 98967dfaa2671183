using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Helpers.Tracing;
using Microsoft.Win32;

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
