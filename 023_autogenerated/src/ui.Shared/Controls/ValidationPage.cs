using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.Shared.Controls
{
	/// <summary>
	/// Проверка номера у провайдера или на сервере: результат проверки и кнопка "Далее", когда оплата возможна
	/// </summary>
	public class ValidationPage : KioskPage, IValidationPage
	{
		private readonly TextBlock messageText = new TextBlock { FontSize = 24, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Margin = new Thickness(20), Text = "Проверяем номер, пожалуйста, подождите..." };
		private readonly StackPanel buttonsPanel;

		/// <param name="buttons">Кнопки страницы: текст и NavigationBarButton; "Далее" появляется после ShowNextButton</param>
		public ValidationPage(params object[] buttons)
		{
			buttonsPanel = Buttons(buttons.Concat(new object[] { "Далее", NavigationBarButton.Next }).ToArray());
			buttonsPanel.Children[buttonsPanel.Children.Count - 1].Visibility = Visibility.Collapsed;

			var page = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
			page.Children.Add(messageText);
			page.Children.Add(buttonsPanel);
			Content = page;
		}

		public void SetSuccessResultValidation(string message)
		{
			messageText.Text = string.IsNullOrEmpty(message) ? "Номер проверен" : message;
		}

		public void SetErrorResultValidation(string message)
		{
			messageText.Text = message;
		}

		public void SetUnknownResultValidation()
		{
			messageText.Text = "Не удалось проверить номер.";
		}

		public void ShowNextButton()
		{
			buttonsPanel.Children[buttonsPanel.Children.Count - 1].Visibility = Visibility.Visible;
		}
	}
}
