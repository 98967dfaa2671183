using System;
using System.Windows;
using System.Windows.Controls;
using Configurator.Structs;
using Core.Checks.Settings;
using Helpers;

namespace Configurator.Settings
{
    /// <summary>
    /// Вид чека и поля, печатаемые жирным шрифтом
    /// </summary>
    public partial class ReceiptSettingsWindow : Window
    {
        private ReceiptSettings Settings { get; set; }

        public ReceiptSettingsWindow(ReceiptSettings settings)
        {
            this.InitializeComponent();

            this.Settings = settings;

            this.wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            this.wizzardBottom.OnButtonClick += this.wizzardBottom_OnButtonClick;

            DrawSettings();
        }

        private void DrawSettings()
        {
            ReceiptTypeBox.SelectedIndex = (int)Settings.Type;
            foreach (ReceiptField field in Enum.GetValues(typeof(ReceiptField)))
            {
                BoldFieldsPanel.Children.Add(new CheckBox
                {
                    Content = field.GetTypeDescription(),
                    Tag = field,
                    IsChecked = Settings.BoldFields.Contains(field),
                    Margin = new Thickness(0, 3, 0, 3)
                });
            }
        }

        void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            switch (obj)
            {
                case WizardBottomButtonType.Apply:
                    Settings.Type = (ReceiptType)ReceiptTypeBox.SelectedIndex;
                    Settings.BoldFields.Clear();
                    foreach (CheckBox box in BoldFieldsPanel.Children)
                    {
                        if (box.IsChecked == true)
                        {
                            Settings.BoldFields.Add((ReceiptField)box.Tag);
                        }
                    }

                    ReceiptSettingsProvider.SaveSettings(Settings);

                    MessageBox.Show("Настройки успешно сохранены!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
                case WizardBottomButtonType.Exit:
                    this.Close();
                    break;
            }
        }
    }
}
