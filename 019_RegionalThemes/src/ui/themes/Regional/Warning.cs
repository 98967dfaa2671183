using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional
{
	/// <summary>
	/// Предупреждение: чек не будет напечатан
	/// </summary>
	public class Warning : MessagePage
	{
		public Warning()
			: base("Принтер временно не может напечатать чек. Вы можете продолжить оплату без чека.", "В начало", NavigationBarButton.Menu, "Продолжить", NavigationBarButton.Next)
		{
		}
	}
}
