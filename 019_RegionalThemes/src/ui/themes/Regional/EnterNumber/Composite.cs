using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional.EnterNumber
{
	/// <summary>
	/// Ввод всех полей провайдера
	/// </summary>
	public class Composite : QuestionNumberPage
	{
		public Composite()
			: base(NumberInput.Fields, "В начало", NavigationBarButton.Menu, "Назад", NavigationBarButton.Back, "Далее", NavigationBarButton.Next)
		{
		}
	}
}
