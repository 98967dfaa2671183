using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Qiwi.EnterNumber
{
	/// <summary>
	/// Ввод номера счета из цифр
	/// </summary>
	public class Digital : NumberPage
	{
		public Digital()
			: base(NumberInput.Digits, "В начало", NavigationBarButton.Menu, "Назад", NavigationBarButton.Back, "Далее", NavigationBarButton.Next)
		{
		}
	}
}
