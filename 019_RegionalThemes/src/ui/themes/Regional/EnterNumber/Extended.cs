using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional.EnterNumber
{
	/// <summary>
	/// Ввод произвольного реквизита
	/// </summary>
	public class Extended : QuestionNumberPage
	{
		public Extended()
			: base(NumberInput.Text, "В начало", NavigationBarButton.Menu, "Назад", NavigationBarButton.Back, "Далее", NavigationBarButton.Next)
		{
		}
	}
}
