using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace ui.Shared.Helpers
{
	/// <summary>
	/// Картинки интерфейса, загруженные один раз
	/// </summary>
	public static class ImageCache
	{
		private static readonly Dictionary<string, BitmapImage> Images = new Dictionary<string, BitmapImage>();

		public static BitmapImage GetBitmapImage(string file)
		{
			lock (Images)
			{
				BitmapImage image;
				if (!Images.TryGetValue(file, out image))
				{
					image = BitmapLoader.Load("content", "images", file);
					if (image != null)
					{
						Images[file] = image;
					}
				}
				return image;
			}
		}
	}
}
