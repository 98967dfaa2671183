using ui.Shared.Controls;
using ui.Shared.PageInterfaces;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Предупреждение: чек не будет напечатан
	/// </summary>
	public partial class Warning : KioskPage, IMessagePage
	{
		public Warning()
		{
			InitializeComponent();
		}

		public void SetMessage(string message)
		{
			if (!string.IsNullOrEmpty(message))
			{
				MessageText.Text = message;
			}
		}
	}
}
