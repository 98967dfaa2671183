using System.Windows;
using ui.Shared.Controls;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Стартовая страница: группы, оплата, информация и лотереи
	/// </summary>
	public partial class Index : IndexPage
	{
		public Index()
		{
			InitializeComponent();
			Bind(GroupsPanel, ProvidersPanel, SupportText);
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
