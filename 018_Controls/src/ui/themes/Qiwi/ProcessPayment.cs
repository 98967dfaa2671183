using ui.Shared.Controls;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Платеж проводится
	/// </summary>
	public class ProcessPayment : MessagePage
	{
		public ProcessPayment()
			: base("Платеж обрабатывается. Пожалуйста, подождите...")
		{
		}
	}
}
