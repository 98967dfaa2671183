using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using GUIModel.Model;

namespace ui.themes.Regional.Helpers
{
	/// <summary>
	/// Сетка элементов каталога темы, нарисованная заново; строк сколько нужно
	/// </summary>
	internal static class CatalogGrid
	{
		public static void Draw(Grid grid, IList<GUIElement> elements, MouseButtonEventHandler handler, int rowCount = 4)
		{
			UIElementHelper.Clear(grid);
			if (elements != null)
			{
				UIElementHelper.DrawProviderGrid(grid, elements, handler, rowCount);

				// по 4 элемента в строке: строк столько, сколько нужно элементам (сетка лежит в ScrollViewer)
				while (grid.RowDefinitions.Count < (elements.Count + 3) / 4)
				{
					grid.RowDefinitions.Add(new RowDefinition());
				}
			}
		}
	}
}
