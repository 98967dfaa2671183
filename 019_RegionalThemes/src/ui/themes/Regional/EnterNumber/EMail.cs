using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Regional.EnterNumber
{
	/// <summary>
	/// Адрес электронной почты для чека
	/// </summary>
	public class EMail : NumberPage
	{
		public EMail()
			: base(NumberInput.Mail, "Пропустить", NavigationBarButton.Skip, "Отправить", NavigationBarButton.Next)
		{
		}
	}
}
