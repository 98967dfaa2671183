using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional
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
