using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Внесение денег на фиксированную сумму
	/// </summary>
	public class EnterMoneyFixedSum : PaymentPage
	{
		public EnterMoneyFixedSum()
			: base("Внесите деньги", "Отмена", NavigationBarButton.Back, "Оплатить", NavigationBarButton.Menu)
		{
		}
	}
}
