using ui.Shared.Admin;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Админ-меню темы
	/// </summary>
	public class AdminMenu : AdminMenuPage
	{
	}
}
