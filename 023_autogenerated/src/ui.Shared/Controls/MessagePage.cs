using System.Windows;
using System.Windows.Controls;
using ui.Shared.PageInterfaces;

namespace ui.Shared.Controls
{
	/// <summary>
	/// Сообщение покупателю с кнопками навигации
	/// </summary>
	public class MessagePage : KioskPage, IMessagePage
	{
		private readonly TextBlock messageText = new TextBlock { FontSize = 26, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Margin = new Thickness(20) };

		/// <param name="text">Текст, пока страница-состояние не задала свой</param>
		/// <param name="buttons">Кнопки страницы: текст и NavigationBarButton</param>
		public MessagePage(string text, params object[] buttons)
		{
			messageText.Text = text;
			var page = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
			page.Children.Add(messageText);
			page.Children.Add(Buttons(buttons));
			Content = page;
		}

		public void SetMessage(string message)
		{
			if (!string.IsNullOrEmpty(message))
			{
				messageText.Text = message;
			}
		}
	}
}
