using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional.EnterNumber
{
	/// <summary>
	/// Телефон покупателя для поиска его прошлых платежей
	/// </summary>
	public class ContactPhone : NumberPage
	{
		public ContactPhone()
			: base(NumberInput.Phone, "В начало", NavigationBarButton.Menu, "Назад", NavigationBarButton.Back, "Далее", NavigationBarButton.Next)
		{
		}
	}
}
