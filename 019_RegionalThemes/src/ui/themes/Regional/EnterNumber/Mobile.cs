using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional.EnterNumber
{
	/// <summary>
	/// Ввод номера мобильного телефона
	/// </summary>
	public class Mobile : QuestionNumberPage
	{
		public Mobile()
			: base(NumberInput.Phone, "В начало", NavigationBarButton.Menu, "Назад", NavigationBarButton.Back, "Сменить оператора", ControlButton.ChangeOperator, "Далее", NavigationBarButton.Next)
		{
		}
	}
}
