using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional
{
	/// <summary>
	/// Проверка номера на сервере; при успехе страница-состояние переходит дальше сама
	/// </summary>
	public class ValidationServer : ValidationPage
	{
		public ValidationServer()
			: base("Назад", NavigationBarButton.Back, "В начало", NavigationBarButton.Menu)
		{
		}
	}
}
