using ui.Shared.Controls;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Платеж проводится
	/// </summary>
	public partial class ProcessPayment : KioskPage
	{
		public ProcessPayment()
		{
			InitializeComponent();
		}
	}
}
