using System;
using System.Windows;
using System.Windows.Controls;
using ui.Shared.PageInterfaces;

namespace ui.Shared.Controls
{
	/// <summary>
	/// Ввод текста на экранной клавиатуре: заявка на нового провайдера или пароль администратора
	/// </summary>
	public class TextEntryPage : KioskPage, IAddProviderPage, IEnterPasswordPage
	{
		private readonly bool password;
		private readonly TextBlock valueText = new TextBlock { FontSize = 28, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(10) };
		private string value = string.Empty;

		/// <summary>
		/// Нажата кнопка отправки заявки
		/// </summary>
		public event Action OnAddButtonClick;

		/// <summary>
		/// Пароль изменился (проверяется после каждого символа)
		/// </summary>
		public event Action<string> OnChangePassword;

		/// <param name="caption">Что ввести</param>
		/// <param name="password">Вводится пароль: символы скрыты, каждое изменение передается в OnChangePassword</param>
		/// <param name="buttons">Кнопки страницы: текст и NavigationBarButton; кнопка с пустым Tag отправляет заявку</param>
		public TextEntryPage(string caption, bool password, params object[] buttons)
		{
			this.password = password;

			var keyboard = new KeyboardControl { IsVisibleEnterButton = false };
			keyboard.KeyboardClick += key => SetValue(value + key);

			var erase = new Button { Content = "<- Стереть", HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(5), Padding = new Thickness(20, 10, 20, 10) };
			erase.Click += (sender, e) => SetValue(value.Length > 0 ? value.Substring(0, value.Length - 1) : value);

			var page = new StackPanel { Margin = new Thickness(20) };
			page.Children.Add(new TextBlock { Text = caption, FontSize = 24, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center });
			page.Children.Add(valueText);
			page.Children.Add(keyboard);
			page.Children.Add(erase);
			page.Children.Add(Buttons(buttons));
			Content = page;
		}

		public string ProviderName
		{
			get { return value.Trim(); }
		}

		/// <summary>
		/// Кнопка без NavigationBarButton отправляет заявку
		/// </summary>
		protected override void Raise(object tag)
		{
			if (tag == null)
			{
				OnAddButtonClick?.Invoke();
				return;
			}
			base.Raise(tag);
		}

		private void SetValue(string text)
		{
			value = text;
			valueText.Text = password ? new string('*', value.Length) : value;
			if (password)
			{
				OnChangePassword?.Invoke(value);
			}
		}
	}
}
