using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ui.Shared.PageInterfaces;

namespace ui.Shared.Controls
{
	/// <summary>
	/// Информация о терминале: заголовки и тексты
	/// </summary>
	public class InformationPage : KioskPage, IInformationPage
	{
		private readonly StackPanel dataPanel = new StackPanel { Margin = new Thickness(20) };

		/// <param name="buttons">Кнопки страницы: текст и NavigationBarButton</param>
		public InformationPage(params object[] buttons)
		{
			var page = new DockPanel();
			StackPanel buttonsPanel = Buttons(buttons);
			DockPanel.SetDock(buttonsPanel, Dock.Bottom);
			page.Children.Add(buttonsPanel);
			page.Children.Add(new ScrollViewer { Content = dataPanel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
			Content = page;
		}

		public void SetData(Dictionary<string, string> lines)
		{
			dataPanel.Children.Clear();
			foreach (KeyValuePair<string, string> line in lines)
			{
				dataPanel.Children.Add(new TextBlock { Text = line.Key, FontSize = 20, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 10, 0, 0) });
				dataPanel.Children.Add(new TextBlock { Text = line.Value, FontSize = 18, TextWrapping = TextWrapping.Wrap });
			}
		}
	}
}
