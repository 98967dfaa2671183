/*
 * Shows eight on/off options as checkboxes and saves them. The constructor keeps the caller's
 * settings object and wires the bottom bar, and DrawSettings copies each flag into its checkbox.
 * Apply copies every checkbox back and serializes the object with no further check, and Exit
 * closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using Core.Settings.Common;
using Core.Store;
using ui.Shared.Helpers;
using Configurator.Structs;
using System.Net.Sockets;
using ui.Shared.Controls;
using Helpers.Checkers;
using hardware.Common;

namespace Configurator.Settings
{
    /// <summary>
    /// Логика взаимодействия для OtherSettingsWindow.xaml
    /// </summary>
    public partial class OtherSettingsWindow : Window
    {
        #region NECESSARY

        /// <summary>
        /// The caller's settings object. Apply changes it in place, so the caller's reference sees
        /// the new values as soon as Apply runs.
        /// </summary>
        private OtherSettings Settings { get; set; }

        #endregion

        public OtherSettingsWindow(OtherSettings settings)
        {
            this.InitializeComponent();

            this.Settings = settings;

            this.wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            this.wizzardBottom.OnButtonClick += this.wizzardBottom_OnButtonClick;

            DrawSettings();
        }

        private void DrawSettings()
        {
            // Each checkbox maps one to one to a settings property. A new option needs a line here
            // and a matching line in the Apply branch.
            ShowCommission.IsChecked = Settings.ShowCommission;
            OnSound.IsChecked = Settings.SoundsOn;
            OffReboot.IsChecked = Settings.OffReboot;
            ShortFiscalServerCheck.IsChecked = Settings.ShortFiscalServerCheck;
            HideDisabledProviders.IsChecked = Settings.HideDisabledProviders;
            IncreasedInputButtons.IsChecked = Settings.IncreasedInputButtons;
            AllowHardwareInfo.IsChecked = Settings.AllowHardwareInfo;
            NotPrintChecks.IsChecked = Settings.NotPrintChecks;
        }

        void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            switch (obj)
            {
                case WizardBottomButtonType.Apply:
                    {
                        Settings.ShowCommission = ShowCommission.IsChecked.Value;
                        Settings.SoundsOn = OnSound.IsChecked.Value;
                        Settings.OffReboot = OffReboot.IsChecked.Value;
                        Settings.ShortFiscalServerCheck = ShortFiscalServerCheck.IsChecked.Value;
                        Settings.HideDisabledProviders = HideDisabledProviders.IsChecked.Value;
                        Settings.IncreasedInputButtons = IncreasedInputButtons.IsChecked.Value;
                        Settings.AllowHardwareInfo = AllowHardwareInfo.IsChecked.Value;
                        Settings.NotPrintChecks = NotPrintChecks.IsChecked.Value;

                        // The edited object becomes the serializer's instance before Serialize is
                        // called. The success message is shown after that call returns.
                        Serializer<OtherSettings>.Instance = this.Settings;
                        Serializer<OtherSettings>.Serialize();

                        MessageBox.Show("Настройки успешно сохранены!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Information);
                        break;
                    }
            }
            // Exit is handled in its own switch, so saving with Apply leaves the window open.
            switch (obj)
            {
                case WizardBottomButtonType.Exit:
                    {
                        this.Close();
                        break;
                    }
            }
        }
    }
}
