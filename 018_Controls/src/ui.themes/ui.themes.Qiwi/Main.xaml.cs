using System.Collections.Generic;
using System.Windows;
using GUIModel.Model;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;

namespace ui.themes.Qiwi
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
			ShowElements(GroupsPanel, groups);
		}

		public void SetTopProviders(IList<GUIElement> providers)
		{
			ShowElements(ProvidersPanel, providers);
		}

		public void SetHolidayBackground()
		{
			SetBackgroundImage("Holiday.png");
		}
	}
}
