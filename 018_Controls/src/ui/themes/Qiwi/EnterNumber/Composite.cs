using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Qiwi.EnterNumber
{
	/// <summary>
	/// Ввод всех полей провайдера
	/// </summary>
	public class Composite : NumberPage
	{
		public Composite()
			: base(NumberInput.Fields, "В начало", NavigationBarButton.Menu, "Назад", NavigationBarButton.Back, "Далее", NavigationBarButton.Next)
		{
		}
	}
}
