using ui.Shared.Controls;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Главное меню: группы и популярные провайдеры
	/// </summary>
	public partial class Main : IndexPage
	{
		public Main()
		{
			InitializeComponent();
			Bind(GroupsPanel, ProvidersPanel, SupportText);
		}
	}
}
