/*
 * Edits an InterfaceThemeSettings object passed in by the caller. It shows one radio button per
 * InterfaceTheme enum value, tagged with that value's integer, plus three checkboxes for the
 * boolean flags. Apply copies the selection back, makes this object the Serializer instance and
 * saves it, leaving the window open; Exit closes it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Configurator.Structs;
using Configurator.Controls;
using Core.Settings.Common.InterfaceTheme;
using ui.Shared.Structs;
using Core.Store;

namespace Configurator.Settings
{
    public partial class InterfaceThemeSettingsWindow : Window
    {
        private InterfaceThemeSettings Settings { get; set; }

        public InterfaceThemeSettingsWindow(InterfaceThemeSettings settings)
        {
            InitializeComponent();
            Settings = settings;
            wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            wizzardBottom.OnButtonClick += new Action<WizardBottomButtonType>(wizzardBottom_OnButtonClick);
            DrawSettings();
        }

        private void DrawSettings()
        {
            foreach (var t in Enum.GetValues(typeof(ui.Shared.Structs.InterfaceTheme)))
            {
                Label label = new Label();
                label.Content = (ui.Shared.Structs.InterfaceTheme)t;
                RadioButton radioButton = new RadioButton();
                radioButton.Tag = (int)t;
                // A stored theme of 0 is shown as theme 1, so a fresh setting with value 0 checks
                // the radio button whose enum value is 1.
                radioButton.IsChecked = (int)t == Settings.CurrentInterfaceTheme || (Settings.CurrentInterfaceTheme == 0 && (int)t == 1);
                radioButton.Content = label;
                radioButton.Margin = new Thickness(15, 0, 0, 0);
                InterfaceThemePanel.Children.Add(radioButton);
            }
            NormeVoLotteryCheck.IsChecked = Settings.NormeVoLotteryEnable;
            NormeVoIsMainCheck.IsChecked = Settings.NormeVoIsMainPage;
            HolidayThemeCheck.IsChecked = Settings.UseHolidayTheme;
        }

        private void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            if (obj == WizardBottomButtonType.Apply)
            {
                // The first checked radio button wins; if none is checked, CurrentInterfaceTheme
                // keeps its old value.
                foreach (RadioButton checkBox in InterfaceThemePanel.Children.OfType<RadioButton>())
                {
                    if (checkBox.IsChecked == true)
                    {
                        Settings.CurrentInterfaceTheme = (int)checkBox.Tag; ;
                        break;
                    }
                }
                Settings.NormeVoLotteryEnable = NormeVoLotteryCheck.IsChecked.Value;
                Settings.NormeVoIsMainPage = NormeVoIsMainCheck.IsChecked.Value;
                Settings.UseHolidayTheme = HolidayThemeCheck.IsChecked.Value;
                // Assigning Instance makes Serialize write this object rather than any previously
                // loaded one.
                Serializer<InterfaceThemeSettings>.Instance = Settings;
                Serializer<InterfaceThemeSettings>.Serialize();
                MessageBox.Show("Настройки успешно сохранены!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            if (obj == WizardBottomButtonType.Exit)
            {
                Close();
            }
        }
    }
}
