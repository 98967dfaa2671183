using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Qiwi.EnterNumber
{
	/// <summary>
	/// Ввод произвольного реквизита
	/// </summary>
	public class Extended : NumberPage
	{
		public Extended()
			: base(NumberInput.Text, "В начало", NavigationBarButton.Menu, "Назад", NavigationBarButton.Back, "Далее", NavigationBarButton.Next)
		{
		}
	}
}
