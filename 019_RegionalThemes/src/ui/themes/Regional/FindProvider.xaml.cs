using System;
using System.Collections.Generic;
using System.Windows.Controls;
using GUIModel.Model;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;
using ui.themes.Regional.Helpers;

namespace ui.themes.Regional
{
	/// <summary>
	/// Поиск провайдера по названию, набранному на экранной клавиатуре
	/// </summary>
	public partial class FindProvider : KioskPage, IFindProviderPage
	{
		public event Action<string> OnFilterChanged;

		public FindProvider()
		{
			InitializeComponent();
			Keyboard.KeyboardClick += Keyboard_KeyboardClick;
		}

		public void SetElements(IList<GUIElement> elements)
		{
			CatalogGrid.Draw(ResultsGrid, elements, Element_MouseDown);
		}

		private void Keyboard_KeyboardClick(string key)
		{
			if (key != "enter")
			{
				SetFilter(FilterText.Text + key);
			}
		}

		private void Erase_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (FilterText.Text.Length > 0)
			{
				SetFilter(FilterText.Text.Substring(0, FilterText.Text.Length - 1));
			}
		}

		private void SetFilter(string filter)
		{
			FilterText.Text = filter;
			OnFilterChanged?.Invoke(filter);
		}
	}
}
