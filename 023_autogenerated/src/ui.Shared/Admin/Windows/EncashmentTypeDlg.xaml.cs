using System.Windows;
using ui.Shared.Structs.AdminMenu;

namespace ui.Shared.Admin.Windows
{
	/// <summary>
	/// Выбор типа инкассации, когда в терминале и купюры, и монеты
	/// </summary>
	public partial class EncashmentTypeDlg : Window
	{
		private EncashmentButtonType result = EncashmentButtonType.None;

		public EncashmentTypeDlg()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Показывает диалог; None, если выбор отменен
		/// </summary>
		public EncashmentButtonType ShowDlg()
		{
			ShowDialog();
			return result;
		}

		private void TypeButton_Click(object sender, RoutedEventArgs e)
		{
			result = (EncashmentButtonType)((FrameworkElement)sender).Tag;
			Close();
		}
	}
}
