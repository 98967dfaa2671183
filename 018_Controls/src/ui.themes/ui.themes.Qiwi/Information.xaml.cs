using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Информация о терминале
	/// </summary>
	public partial class Information : KioskPage, IInformationPage
	{
		public Information()
		{
			InitializeComponent();
		}

		public void SetData(Dictionary<string, string> lines)
		{
			DataPanel.Children.Clear();
			foreach (KeyValuePair<string, string> line in lines)
			{
				DataPanel.Children.Add(new TextBlock { Text = line.Key, FontSize = 20, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 10, 0, 0) });
				DataPanel.Children.Add(new TextBlock { Text = line.Value, FontSize = 18, TextWrapping = TextWrapping.Wrap });
			}
		}
	}
}
