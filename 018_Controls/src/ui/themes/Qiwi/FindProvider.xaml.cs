using System;
using System.Collections.Generic;
using GUIModel.Model;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;

namespace ui.themes.Qiwi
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
			ShowElements(ResultsPanel, elements);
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
