using System.Collections.Generic;
using System.Windows;
using GUIModel.Model;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Стартовая страница: группы, оплата, информация и лотереи
	/// </summary>
	public partial class Index : KioskPage, IIndexPage
	{
		public Index()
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

		/// <summary>
		/// Показывает кнопку лотерей
		/// </summary>
		public void ShowNormeVoButton()
		{
			LotteryButton.Visibility = Visibility.Visible;
		}
	}
}
