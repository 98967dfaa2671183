using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using GUIModel.Model;
using ui.Shared.Controls;
using ui.themes.Regional.Helpers;

namespace ui.themes.Regional
{
	/// <summary>
	/// Стартовая страница: группы, оплата, информация и лотереи
	/// </summary>
	public partial class Index : IndexPage
	{
		public Index()
		{
			InitializeComponent();
			Bind(GroupsGrid, ProvidersGrid, SupportText);
		}

		/// <summary>
		/// Показывает кнопку лотерей
		/// </summary>
		public void ShowNormeVoButton()
		{
			LotteryButton.Visibility = Visibility.Visible;
		}

		protected override void Draw(Panel panel, IList<GUIElement> elements)
		{
			CatalogGrid.Draw((Grid)panel, elements, Element_MouseDown);
		}
	}
}
