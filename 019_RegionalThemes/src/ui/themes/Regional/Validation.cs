using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional
{
	/// <summary>
	/// Проверка номера у провайдера
	/// </summary>
	public class Validation : ValidationPage
	{
		public Validation()
			: base("Назад", NavigationBarButton.Back, "В начало", NavigationBarButton.Menu)
		{
		}
	}
}
