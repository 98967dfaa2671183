using System.Collections.Generic;
using System.Windows.Controls;
using GUIModel.Model;
using ui.Shared.Controls;
using ui.themes.Regional.Helpers;

namespace ui.themes.Regional
{
	/// <summary>
	/// Главное меню: группы и популярные провайдеры
	/// </summary>
	public partial class Main : IndexPage
	{
		public Main()
		{
			InitializeComponent();
			Bind(GroupsGrid, ProvidersGrid, SupportText);
		}

		protected override void Draw(Panel panel, IList<GUIElement> elements)
		{
			CatalogGrid.Draw((Grid)panel, elements, Element_MouseDown);
		}
	}
}
