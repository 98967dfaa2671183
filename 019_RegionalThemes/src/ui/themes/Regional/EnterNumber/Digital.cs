using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional.EnterNumber
{
	/// <summary>
	/// Ввод номера счета из цифр
	/// </summary>
	public class Digital : QuestionNumberPage
	{
		public Digital()
			: base(NumberInput.Digits, "В начало", NavigationBarButton.Menu, "Назад", NavigationBarButton.Back, "Далее", NavigationBarButton.Next)
		{
		}
	}
}
