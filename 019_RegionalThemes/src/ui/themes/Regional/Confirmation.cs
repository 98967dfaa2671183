using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional
{
	/// <summary>
	/// Подтверждение номера
	/// </summary>
	public class Confirmation : PaymentPage
	{
		public Confirmation()
			: base("Проверьте данные платежа", "В начало", NavigationBarButton.Menu, "Назад", NavigationBarButton.Back, "Далее", NavigationBarButton.Next)
		{
		}
	}
}
