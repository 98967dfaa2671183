/*
 * Edits which device events send SMS notifications and the phone numbers they go to. DrawSettings
 * joins the stored numbers into one semicolon-separated text field and sets four pairs of
 * checkboxes. In each pair, the recovery box is usable only while its failure box is checked, and
 * the Checked and Unchecked handlers keep that rule while the user edits. On Apply the numbers are
 * parsed back and the flags copied into the settings object, which is serialized only when its
 * IsOn property is true. Exit closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Core.Settings.Common;
using Core.Store;
using Configurator.Structs;
using ui.Shared.Controls;
using ui.Shared.Helpers;
using KitPos;

namespace Configurator.Settings
{
    /// <summary>
	/// Логика взаимодействия для SMSSettingsWindow.xaml
	/// </summary>
    public partial class SMSSettingsWindow : Window
    {
        #region NECESSARY

        private SMSSettings Settings { get; set; }

        #endregion

        public SMSSettingsWindow(SMSSettings settings)
        {
            this.InitializeComponent();

            this.Settings = settings;

            this.wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            this.wizzardBottom.OnButtonClick += this.wizzardBottom_OnButtonClick;

            DrawSettings();
        }

        private void DrawSettings()
        {
            // Each number is appended with a trailing separator, and the last ';' is then trimmed,
            // so entries a and b become a;b.
            foreach (var number in this.Settings.PhoneNumbers)
            {
                PhoneNumbersString.Text += number + ";";
            }
            if (!String.IsNullOrEmpty(PhoneNumbersString.Text) && PhoneNumbersString.Text.EndsWith(";"))
            {
                PhoneNumbersString.Text = PhoneNumbersString.Text.Substring(0, PhoneNumbersString.Text.Length - 1);
            }

            FatalStatusExist.IsChecked = this.Settings.FatalStatusExist;
            FatalStatusDisappear.IsChecked = this.Settings.FatalStatusDisappear;
            // A recovery notice is not allowed without its failure notice. The dependent box is
            // therefore cleared and disabled even if its stored value was true, and the same
            // pattern repeats for the three pairs below.
            if (!this.Settings.FatalStatusExist)
            {
                FatalStatusDisappear.IsChecked = false;
                FatalStatusDisappear.IsEnabled = false;
            }

            BillValidatorErrorExist.IsChecked = this.Settings.BillValidatorErrorExist;
            BillValidatorErrorDisappear.IsChecked = this.Settings.BillValidatorErrorDisappear;
            if (!this.Settings.BillValidatorErrorExist)
            {
                BillValidatorErrorDisappear.IsChecked = false;
                BillValidatorErrorDisappear.IsEnabled = false;
            }

            PrinterErrorExist.IsChecked = this.Settings.PrinterErrorExist;
            PrinterErrorDisappear.IsChecked = this.Settings.PrinterErrorDisappear;
            if (!this.Settings.PrinterErrorExist)
            {
                PrinterErrorDisappear.IsChecked = false;
                PrinterErrorDisappear.IsEnabled = false;
            }

            NetworkLost.IsChecked = this.Settings.NetworkLost;
            NetworkRestored.IsChecked = this.Settings.NetworkRestored;
            if (!this.Settings.NetworkLost)
            {
                NetworkRestored.IsChecked = false;
                NetworkRestored.IsEnabled = false;
            }
        }

        void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            switch (obj)
            {
                case WizardBottomButtonType.Apply:
                    {
                        // An invalid list comes back empty rather than partly filled, so this
                        // assignment can drop every stored number.
                        Settings.PhoneNumbers = ParsePhoneNumbers();

                        Settings.FatalStatusExist = FatalStatusExist.IsChecked.Value;
                        Settings.FatalStatusDisappear = FatalStatusDisappear.IsChecked.Value;
                        Settings.BillValidatorErrorExist = BillValidatorErrorExist.IsChecked.Value;
                        Settings.BillValidatorErrorDisappear = BillValidatorErrorDisappear.IsChecked.Value;
                        Settings.PrinterErrorExist = PrinterErrorExist.IsChecked.Value;
                        Settings.PrinterErrorDisappear = PrinterErrorDisappear.IsChecked.Value;
                        Settings.NetworkLost = NetworkLost.IsChecked.Value;
                        Settings.NetworkRestored = NetworkRestored.IsChecked.Value;

                        // The flags and numbers are already written into the settings object
                        // above. When IsOn is false nothing is serialized, but the in-memory
                        // object still holds the rejected edits.
                        if (Settings.IsOn)
                        {
                            Serializer<SMSSettings>.Instance = this.Settings;
                            Serializer<SMSSettings>.Serialize();

                            MessageBox.Show("Настройки успешно сохранены!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show("Настройки заданны не корректно. Сохранение в таком виде невозможно.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                        break;
                    }
            }
            switch (obj)
            {
                case WizardBottomButtonType.Exit:
                    {
                        this.Close();
                        break;
                    }
            }
        }

        #region HELPERS

        /// <summary>
        /// Splits the text on ';' and accepts the list only if every entry is exactly 12 characters
        /// and starts with +7, which fits +7 followed by ten digits. A single bad entry makes the
        /// whole result empty.
        /// </summary>
        private List<String> ParsePhoneNumbers()
        {
            if (String.IsNullOrEmpty(PhoneNumbersString.Text))
            {
                return new List<String>();
            }

            // Split keeps empty entries, so a trailing ';' or a doubled ';;' yields a zero-length
            // entry that fails the length check. A space next to a separator adds a character and
            // fails it too.
            List<String> res = PhoneNumbersString.Text.Split(';').ToList();
            if (res.Count(x => x.Length == 12) != res.Count)
            {
                return new List<String>();
            }
            if (res.Count(x => x.StartsWith("+7")) != res.Count)
            {
                return new List<String>();
            }
            return res;
        }

        #endregion

        private void FatalStatusExist_Checked(object sender, RoutedEventArgs e)
        {
            FatalStatusDisappear.IsEnabled = true;
        }

        /// <summary>
        /// Unchecking a failure option also clears its recovery option, matching what DrawSettings
        /// does when the stored failure flag is off.
        /// </summary>
        private void FatalStatusExist_Unchecked(object sender, RoutedEventArgs e)
        {
            FatalStatusDisappear.IsEnabled = false;
            FatalStatusDisappear.IsChecked = false;
        }

        private void BillValidatorErrorExist_Checked(object sender, RoutedEventArgs e)
        {
            BillValidatorErrorDisappear.IsEnabled = true;
        }

        private void BillValidatorErrorExist_Unchecked(object sender, RoutedEventArgs e)
        {
            BillValidatorErrorDisappear.IsEnabled = false;
            BillValidatorErrorDisappear.IsChecked = false;
        }

        private void PrinterErrorExist_Checked(object sender, RoutedEventArgs e)
        {
            PrinterErrorDisappear.IsEnabled = true;
        }

        private void PrinterErrorExist_Unchecked(object sender, RoutedEventArgs e)
        {
            PrinterErrorDisappear.IsEnabled = false;
            PrinterErrorDisappear.IsChecked = false;
        }

        private void NetworkLost_Checked(object sender, RoutedEventArgs e)
        {
            NetworkRestored.IsEnabled = true;
        }

        private void NetworkLost_Unchecked(object sender, RoutedEventArgs e)
        {
            NetworkRestored.IsEnabled = false;
            NetworkRestored.IsChecked = false;
        }
    }
}
