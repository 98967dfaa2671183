using System.Windows;
using ui.Shared.Structs.AdminMenu;

namespace ui.Shared.Admin.Windows
{
	/// <summary>
	/// Выбор настроек для удаления
	/// </summary>
	public partial class SettingsDlg : Window
	{
		private SettingsType result = SettingsType.None;

		public SettingsDlg()
		{
			InitializeComponent();

			AuthorizeDataButton.Initialize(SettingsType.AuthorizeData);
			HardwareButton.Initialize(SettingsType.Hardware);
			NetworkButton.Initialize(SettingsType.Network);
			HardwareAndNetworkButton.Initialize(SettingsType.HardwareAndNetwork);

			AuthorizeDataButton.OnButtonClick += Select;
			HardwareButton.OnButtonClick += Select;
			NetworkButton.OnButtonClick += Select;
			HardwareAndNetworkButton.OnButtonClick += Select;
		}

		/// <summary>
		/// Показывает диалог; None, если выбор отменен
		/// </summary>
		public SettingsType ShowDlg()
		{
			ShowDialog();
			return result;
		}

		private void Select(SettingsType type)
		{
			result = type;
			Close();
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
