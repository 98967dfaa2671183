using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GUIModel.Model;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;
using ui.themes.Regional.Helpers;

namespace ui.themes.Regional
{
	/// <summary>
	/// Главное меню: группы и популярные провайдеры
	/// </summary>
	public partial class Main : KioskPage, IIndexPage
	{
		public Main()
		{
			InitializeComponent();
		}

		public void SetSupportContacts(string text)
		{
			SupportText.Text = text;
		}

		public void SetTopLevelGroups(IList<GUIElement> groups)
		{
			Draw(GroupsGrid, groups);
		}

		public void SetTopProviders(IList<GUIElement> providers)
		{
			Draw(ProvidersGrid, providers);
		}

		public void SetHolidayBackground()
		{
			SetBackgroundImage("Holiday.png");
		}

		private void Draw(Grid grid, IList<GUIElement> elements)
		{
			UIElementHelper.Clear(grid);
			if (elements != null)
			{
				UIElementHelper.DrawProviderGrid(grid, elements, Element_MouseDown);
			}
		}
	}
}
