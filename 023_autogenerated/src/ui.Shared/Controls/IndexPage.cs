using System.Collections.Generic;
using System.Windows.Controls;
using GUIModel.Model;
using ui.Shared.PageInterfaces;

namespace ui.Shared.Controls
{
	/// <summary>
	/// Стартовая страница и главное меню тем: группы, популярные провайдеры, контакты поддержки
	/// </summary>
	public class IndexPage : KioskPage, IIndexPage
	{
		private Panel groupsPanel;
		private Panel providersPanel;
		private TextBlock supportText;

		public void SetSupportContacts(string text)
		{
			supportText.Text = text;
		}

		public void SetTopLevelGroups(IList<GUIElement> groups)
		{
			Draw(groupsPanel, groups);
		}

		public void SetTopProviders(IList<GUIElement> providers)
		{
			Draw(providersPanel, providers);
		}

		public void SetHolidayBackground()
		{
			SetBackgroundImage("Holiday.png");
		}

		/// <summary>
		/// Элементы разметки страницы, которые она заполняет
		/// </summary>
		protected void Bind(Panel groups, Panel providers, TextBlock support)
		{
			groupsPanel = groups;
			providersPanel = providers;
			supportText = support;
		}

		/// <summary>
		/// Элементы каталога на панели: кнопками; тема с сеткой рисует по-своему
		/// </summary>
		protected virtual void Draw(Panel panel, IList<GUIElement> elements)
		{
			ShowElements(panel, elements);
		}
	}
}
