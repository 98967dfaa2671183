using ui.Shared.Controls;
using ui.Shared.PageInterfaces;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Сообщение покупателю
	/// </summary>
	public partial class Message : KioskPage, IMessagePage
	{
		public Message()
		{
			InitializeComponent();
		}

		public void SetMessage(string message)
		{
			MessageText.Text = message;
		}
	}
}
