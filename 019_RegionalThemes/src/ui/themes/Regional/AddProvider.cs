using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional
{
	/// <summary>
	/// Заявка на добавление провайдера
	/// </summary>
	public class AddProvider : TextEntryPage
	{
		public AddProvider()
			: base("Введите название провайдера, которого нет в нашей системе", false, "В начало", NavigationBarButton.Menu, "Отправить заявку", null)
		{
		}
	}
}
