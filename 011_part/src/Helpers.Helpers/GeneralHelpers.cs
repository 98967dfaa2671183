using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Helpers.Tracing;
using Microsoft.Win32;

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
