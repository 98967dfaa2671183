/*
 * Edits the watchdog settings: an on/off checkbox and a modem reboot timeout in minutes. The
 * checkbox handlers change the passed Settings object at once and enable or disable the timeout
 * controls. Apply checks that the timeout is positive, copies it into Settings and serializes it;
 * Exit closes the window.
 */
using System.Windows;
using Configurator.Structs;
using Core.Settings.Common;
using Core.Store;

namespace Configurator.Settings
{
	public partial class WatchDogSettingsWindow
	{
		private WatchDogSettings Settings { get; set; }

		public WatchDogSettingsWindow(WatchDogSettings settings)
		{
			InitializeComponent();

			// Holds the caller's object rather than a copy, so the checkbox handlers change
			// IsTurnedOn on it even if Apply is never pressed.
			Settings = settings;

			wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
			wizzardBottom.OnButtonClick += wizzardBottom_OnButtonClick;

			if (!Settings.IsTurnedOn)
				SettingsTimerGrid.IsEnabled = false;

			// Timeout range is 3 to 60 minutes.
			MomdemRebootTimeout.SetRange(3,60);

			DrawSettings();
		}

		private void DrawSettings()
		{
			WatchDogExistCheckBox.IsChecked = Settings.IsTurnedOn;
			MomdemRebootTimeout.Value = Settings.ResetModemMinutes;
		}

		private void WatchDogExist_Checked(object sender, RoutedEventArgs e)
		{
			SettingsTimerGrid.IsEnabled = true;
			// IsTurnedOn is updated immediately, while the timeout is copied into Settings only on
			// Apply.
			Settings.IsTurnedOn = true;
		}

		private void WatchDogExist_Unchecked(object sender, RoutedEventArgs e)
		{
			SettingsTimerGrid.IsEnabled = false;
			Settings.IsTurnedOn = false;
			// This 0 falls below the range set in the constructor, and the Apply check for Value
			// <= 0 rejects it unless the control changed the value.
			MomdemRebootTimeout.Value = 0;
		}

		private void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
		{
			if (obj == WizardBottomButtonType.Apply)
			{
				// A non-positive timeout shows an error and nothing is saved; the window stays
				// open.
				if (MomdemRebootTimeout.Value <= 0)
				{
					MessageBox.Show("Время перезагрузки модема задано не корректно", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
				}
				else
				{
					Settings.ResetModemMinutes = MomdemRebootTimeout.Value;
					Serializer<WatchDogSettings>.Instance = Settings;
					Serializer<WatchDogSettings>.Serialize();
					MessageBox.Show("Настройки успешно сохранены!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Information);
				}
			}

			if (obj == WizardBottomButtonType.Exit)
			{
				Close();
			}
		}
	}
}
