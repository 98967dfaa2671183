using System.Windows;
using Configurator.Structs;
using Core.Settings.Common.Fiscal;
using Core.Store;

namespace Configurator.Settings
{
    /// <summary>
    /// Режим фискального сервера
    /// </summary>
    public partial class FiscalServerSettingsWindow : Window
    {
        private FiscalServerSettings Settings { get; set; }

        public FiscalServerSettingsWindow(FiscalServerSettings settings)
        {
            this.InitializeComponent();

            this.Settings = settings;

            this.wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            this.wizzardBottom.OnButtonClick += this.wizzardBottom_OnButtonClick;

            ModeBox.SelectedIndex = (int)Settings.Mode;
        }

        void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            switch (obj)
            {
                case WizardBottomButtonType.Apply:
                    Settings.Mode = (FiscalServerMode)ModeBox.SelectedIndex;

                    Serializer<FiscalServerSettings>.Instance = this.Settings;
                    Serializer<FiscalServerSettings>.Serialize();

                    MessageBox.Show("Настройки успешно сохранены!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
                case WizardBottomButtonType.Exit:
                    this.Close();
                    break;
            }
        }
    }
}
