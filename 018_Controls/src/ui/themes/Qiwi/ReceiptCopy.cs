using ui.Shared.Controls;
using ui.Shared.Structs;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Копия квитанции прошлого платежа
	/// </summary>
	public class ReceiptCopy : ReceiptCopyPage
	{
		public ReceiptCopy()
			: base("В начало", NavigationBarButton.Menu, "Найти и напечатать", NavigationBarButton.Next)
		{
		}
	}
}
