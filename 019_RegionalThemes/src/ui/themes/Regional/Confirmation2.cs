using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional
{
	/// <summary>
	/// Подтверждение реквизитов из нескольких полей
	/// </summary>
	public class Confirmation2 : PaymentPage
	{
		public Confirmation2()
			: base("Проверьте данные платежа", "В начало", NavigationBarButton.Menu, "Назад", NavigationBarButton.Back, "Далее", NavigationBarButton.Next)
		{
		}
	}
}
