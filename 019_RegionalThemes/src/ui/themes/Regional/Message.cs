using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional
{
	/// <summary>
	/// Сообщение покупателю
	/// </summary>
	public class Message : MessagePage
	{
		public Message()
			: base(string.Empty, "В начало", NavigationBarButton.Menu)
		{
		}
	}
}
