using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Ввод пароля администратора
	/// </summary>
	public class EnterPassword : TextEntryPage
	{
		public EnterPassword()
			: base("Введите пароль", true, "В начало", NavigationBarButton.Menu)
		{
		}
	}
}
