using System;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Заявка на добавление провайдера
	/// </summary>
	public partial class AddProvider : KioskPage, IAddProviderPage
	{
		public event Action OnAddButtonClick;

		public AddProvider()
		{
			InitializeComponent();
			Keyboard.KeyboardClick += Keyboard_KeyboardClick;
		}

		public string ProviderName
		{
			get { return NameBox.Text.Trim(); }
		}

		private void Keyboard_KeyboardClick(string key)
		{
			if (key == "enter")
			{
				OnAddButtonClick?.Invoke();
			}
			else
			{
				NameBox.Text += key;
			}
		}

		private void Erase_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (NameBox.Text.Length > 0)
			{
				NameBox.Text = NameBox.Text.Substring(0, NameBox.Text.Length - 1);
			}
		}
	}
}
