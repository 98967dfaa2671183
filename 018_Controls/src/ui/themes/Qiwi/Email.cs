using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Адрес электронной почты для чека
	/// </summary>
	public class Email : NumberPage
	{
		public Email()
			: base(NumberInput.Mail, "Пропустить", NavigationBarButton.Skip, "Отправить", NavigationBarButton.Next)
		{
		}
	}
}
