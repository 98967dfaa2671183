using ui.Shared.Controls;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Внесение денег
	/// </summary>
	public class EnterMoney : PaymentPage, IEnterMoneyPage
	{
		public EnterMoney()
			: base("Внесите деньги", "Отмена", NavigationBarButton.Back, "Оплатить", NavigationBarButton.Menu)
		{
		}
	}
}
