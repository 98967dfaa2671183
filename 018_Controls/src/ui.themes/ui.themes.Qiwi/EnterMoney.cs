using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Внесение денег
	/// </summary>
	public class EnterMoney : PaymentPage
	{
		public EnterMoney()
			: base("Внесите деньги", "Отмена", NavigationBarButton.Back, "Оплатить", NavigationBarButton.Menu)
		{
		}
	}
}
