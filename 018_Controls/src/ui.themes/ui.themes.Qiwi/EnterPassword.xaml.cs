using System;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Ввод пароля администратора: пароль проверяется после каждого символа
	/// </summary>
	public partial class EnterPassword : KioskPage, IEnterPasswordPage
	{
		private string password = string.Empty;

		public event Action<string> OnChangePassword;

		public EnterPassword()
		{
			InitializeComponent();
			Keyboard.IsVisibleEnterButton = false;
			Keyboard.KeyboardClick += Keyboard_KeyboardClick;
		}

		private void Keyboard_KeyboardClick(string key)
		{
			SetPassword(password + key);
		}

		private void Erase_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (password.Length > 0)
			{
				SetPassword(password.Substring(0, password.Length - 1));
			}
		}

		private void SetPassword(string value)
		{
			password = value;
			PasswordText.Text = new string('*', password.Length);
			OnChangePassword?.Invoke(password);
		}
	}
}
