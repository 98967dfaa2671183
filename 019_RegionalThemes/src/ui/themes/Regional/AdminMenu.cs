using ui.Shared.Admin;

namespace ui.themes.Regional
{
	/// <summary>
	/// Админ-меню темы
	/// </summary>
	public class AdminMenu : AdminMenuPage
	{
	}
}
