using GUIModel.Model;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Провайдер временно недоступен
	/// </summary>
	public partial class DeadProvider : KioskPage, IDeadProviderPage
	{
		public DeadProvider()
		{
			InitializeComponent();
		}

		public void SetDeadProvider(ProviderElement provider, string message)
		{
			MessageText.Text = message;
			ShowElements(ProviderPanel, new GUIElement[] { provider });
		}
	}
}
