using System.Windows.Media;

namespace ui.Shared.Helpers
{
	public static class UIConstants
	{
		/// <summary>
		/// Цвет выделения
		/// </summary>
		public static readonly Color Blue = Color.FromRgb(0x1E, 0x6F, 0xC8);
	}
}
