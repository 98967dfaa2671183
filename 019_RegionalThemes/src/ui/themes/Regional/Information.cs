using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional
{
	/// <summary>
	/// Информация о терминале
	/// </summary>
	public class Information : InformationPage
	{
		public Information()
			: base("В начало", NavigationBarButton.Menu)
		{
		}
	}
}
