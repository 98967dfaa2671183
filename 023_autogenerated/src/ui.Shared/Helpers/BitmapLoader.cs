using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ui.Shared.Helpers
{
	/// <summary>
	/// Загрузка картинок из папки content\images рабочей директории
	/// </summary>
	public static class BitmapLoader
	{
		/// <summary>
		/// Картинка интерфейса; null, если файла нет
		/// </summary>
		public static ImageSource GetImage(string file)
		{
			return Load("content", "images", file);
		}

		/// <summary>
		/// Логотип провайдера из content\images\providers; null, если файла нет
		/// </summary>
		public static ImageSource GetProviderImage(string image)
		{
			return Load("content", "images", "providers", image);
		}

		internal static BitmapImage Load(params string[] path)
		{
			try
			{
				string file = Path.Combine(Environment.CurrentDirectory, Path.Combine(path));
				if (!File.Exists(file))
				{
					return null;
				}

				var bitmap = new BitmapImage();
				bitmap.BeginInit();
				bitmap.CacheOption = BitmapCacheOption.OnLoad;
				bitmap.UriSource = new Uri(file);
				bitmap.EndInit();
				bitmap.Freeze();
				return bitmap;
			}
			catch
			{
				return null;
			}
		}
	}
}
