using System.Windows;

namespace ui.Shared.Helpers
{
	public static class ScreenHelper
	{
		/// <summary>
		/// Экран ниже 1024 точек: шрифты и элементы мельче
		/// </summary>
		public static bool IsSmallScreen
		{
			get { return SystemParameters.PrimaryScreenHeight < 1024; }
		}

		/// <summary>
		/// Размер окна навигации: весь основной экран
		/// </summary>
		public static void GetNavigationWindowSize(out int width, out int height)
		{
			width = (int)SystemParameters.PrimaryScreenWidth;
			height = (int)SystemParameters.PrimaryScreenHeight;
		}
	}
}
