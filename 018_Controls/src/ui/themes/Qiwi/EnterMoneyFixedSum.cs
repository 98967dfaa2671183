using ui.Shared.Controls;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Внесение денег на фиксированную сумму
	/// </summary>
	public class EnterMoneyFixedSum : PaymentPage, IEnterMoneyPage
	{
		public EnterMoneyFixedSum()
			: base("Внесите деньги", "Отмена", NavigationBarButton.Back, "Оплатить", NavigationBarButton.Menu)
		{
		}
	}
}
