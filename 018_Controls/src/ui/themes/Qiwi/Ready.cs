using ui.Shared.Controls;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Платеж принят: квитанция и популярные провайдеры
	/// </summary>
	public class Ready : PaymentPage, IReadyPage
	{
		public Ready()
			: base("Платеж принят", "В начало", NavigationBarButton.Menu)
		{
		}
	}
}
