using GUIModel.Model;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;
using ui.themes.Regional.Helpers;

namespace ui.themes.Regional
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
			CatalogGrid.Draw(ProviderGrid, new GUIElement[] { provider }, Element_MouseDown, 1);
		}
	}
}
