/*
 * Lets the user choose whether the monitor runs all the time or only between a start and an end
 * time, and saves that choice. The constructor stores the settings object, wires the bottom bar's
 * button event and fills the controls through DrawSettings. The arrow images step the hour and
 * minute fields through TimeChange. On Apply the fields are checked by Validate, copied back into
 * the same settings object and serialized. Exit closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Core.Settings.Common.Monitor;
using Core.Store;
using ui.Shared.Controls;
using Configurator.Structs;
using ui.Shared.Helpers;
using Helpers.Checkers;

namespace Configurator.Settings
{
    /// <summary>
	/// Логика взаимодействия для MonitorSettingsWindow.xaml
	/// </summary>
    public partial class MonitorSettingsWindow : Window
    {
        #region NECESSARY

        /// <summary>
        /// The settings object passed in by the caller. DrawSettings reads it, and Apply writes the
        /// edited values back into this same object before handing it to the serializer.
        /// </summary>
        private MonitorWorkSettings Settings { get; set; }

        #endregion

        public MonitorSettingsWindow(MonitorWorkSettings settings)
        {
            this.InitializeComponent();

            this.Settings = settings;

            this.wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            this.wizzardBottom.OnButtonClick += this.wizzardBottom_OnButtonClick;

            DrawSettings();
        }

        private void DrawSettings()
        {
            // Only the two listed modes select a radio button. Any other WorkMode value leaves
            // both unchecked, and Apply would then store ByTime because it tests only AlwaysOn.
            switch (this.Settings.WorkMode)
            {
                case MonitorWorkMode.AlwaysOn:
                    {
                        AlwaysOn.IsChecked = true;
                        break;
                    }
                case MonitorWorkMode.ByTime:
                    {
                        ByTime.IsChecked = true;
                        break;
                    }
            }

            // D2 pads to two digits, so 7 shows as 07. TimeChange writes values back in the same
            // format.
            UpHours.Text = this.Settings.UpHours.ToString("D2");
            UpMinutes.Text = this.Settings.UpMinutes.ToString("D2");

            ToHours.Text = this.Settings.ToHours.ToString("D2");
            ToMinutes.Text = this.Settings.ToMinutes.ToString("D2");

            UpHoursImagePlus.Source = UpMinutesImagePlus.Source = ToHoursImagePlus.Source = ToMinutesImagePlus.Source = BitmapLoader.GetImage("up.png");
            UpHoursImageMinus.Source = UpMinutesImageMinus.Source = ToHoursImageMinus.Source = ToMinutesImageMinus.Source = BitmapLoader.GetImage("down.png");
        }

        void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            switch (obj)
            {
                case WizardBottomButtonType.Apply:
                    {
                        // Validation runs on the text fields whatever mode is selected, so even in
                        // AlwaysOn mode the times must form a valid window before anything is
                        // saved.
                        if (Validate())
                        {
                            this.Settings.WorkMode = AlwaysOn.IsChecked.Value ? MonitorWorkMode.AlwaysOn : MonitorWorkMode.ByTime;

                            // These parses repeat the ones in Validate, which has just accepted
                            // the same four texts.
                            this.Settings.UpHours = Int32.Parse(UpHours.Text);
                            this.Settings.UpMinutes = Int32.Parse(UpMinutes.Text);

                            this.Settings.ToHours = Int32.Parse(ToHours.Text);
                            this.Settings.ToMinutes = Int32.Parse(ToMinutes.Text);

                            // The edited object becomes the serializer's instance and Serialize is
                            // then called. The window stays open after saving.
                            Serializer<MonitorWorkSettings>.Instance = this.Settings;
                            Serializer<MonitorWorkSettings>.Serialize();

                            MessageBox.Show("Настройки успешно сохранены!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show("Время работы монитора задано неверно", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        break;
                    }
            }
            // Exit is handled in a second switch, so Apply never closes the window and only Exit
            // does.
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
        /// Returns true only when all four fields are non-empty, pass InputChecker.IsOnlyDigits,
        /// lie within 0-23 hours and 0-59 minutes, and the start time is strictly earlier than the
        /// end time.
        /// </summary>
        private Boolean Validate()
        {
            if (String.IsNullOrEmpty(UpHours.Text) || String.IsNullOrEmpty(UpMinutes.Text) || String.IsNullOrEmpty(ToHours.Text) || String.IsNullOrEmpty(ToMinutes.Text))
            {
                return false;
            }

            if (!InputChecker.IsOnlyDigits(UpHours.Text) || !InputChecker.IsOnlyDigits(UpMinutes.Text) || !InputChecker.IsOnlyDigits(ToHours.Text) || !InputChecker.IsOnlyDigits(ToMinutes.Text))
            {
                return false;
            }

            Int32 upHours = Int32.Parse(UpHours.Text);
            Int32 upMinutes = Int32.Parse(UpMinutes.Text);

            Int32 toHours = Int32.Parse(ToHours.Text);
            Int32 toMinutes = Int32.Parse(ToMinutes.Text);

            if (upHours < 0 || upHours > 23)
            {
                return false;
            }

            if (toHours < 0 || toHours > 23)
            {
                return false;
            }

            if (upMinutes < 0 || upMinutes > 59)
            {
                return false;
            }

            if (toMinutes < 0 || toMinutes > 59)
            {
                return false;
            }

            // Times are compared as minutes since midnight. 08:30 to 20:00 gives 510 and 1200 and
            // passes, while 22:00 to 06:00 gives 1320 and 360 and fails. A window therefore cannot
            // cross midnight, and equal start and end times are rejected.
            Int32 upVal = upHours * 60 + upMinutes;
            Int32 toVal = toHours * 60 + toMinutes;

            if (upVal >= toVal)
            {
                return false;
            }

            return true;
        }

        #endregion

        private void AlwaysOn_Checked(object sender, RoutedEventArgs e)
        {
            // In AlwaysOn mode the start and end fields do not apply, so the panel holding them is
            // disabled. ByTime enables it again.
            TimePanel.IsEnabled = false;
        }

        private void ByTime_Checked(object sender, RoutedEventArgs e)
        {
            TimePanel.IsEnabled = true;
        }

        /// <summary>
        /// Steps the two-digit value in textbox by one, wrapping between 0 and 23 for hours, or
        /// between 0 and 59 when changeMinutes is set. For hours, 23 plus one gives 00 and 00 minus
        /// one gives 23.
        /// </summary>
        private void TimeChange(TextBox textbox, Boolean increase, Boolean changeMinutes = false)
        {
            Int32 maxTime = 23;
            if (changeMinutes)
            {
                maxTime = 59;
            }

            Int32 time = 0;

            try
            {
                time = Int32.Parse(textbox.Text);
                if (increase)
                {
                    if (time < maxTime)
                    {
                        time++;
                    }
                    else
                    {
                        time = 0;
                    }
                }
                else
                {
                    if (time > 0)
                    {
                        time--;
                    }
                    else
                    {
                        time = maxTime;
                    }
                }
            }
            catch
            {
                // Text that does not parse as an integer, such as an empty field, resets the value
                // to 00.
                time = 0;
            }

            textbox.Text = time.ToString("D2");
        }

        /// <summary>
        /// Each arrow image steps its own field, plus up and minus down. The minute fields pass
        /// changeMinutes so they wrap at 59 instead of 23.
        /// </summary>
        private void UpHoursImagePlus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TimeChange(UpHours, true);
        }

        private void UpHoursImageMinus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TimeChange(UpHours, false);
        }

        private void UpMinutesImagePlus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TimeChange(UpMinutes, true, true);
        }

        private void UpMinutesImageMinus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TimeChange(UpMinutes, false, true);
        }

        private void ToHoursImagePlus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TimeChange(ToHours, true);
        }

        private void ToHoursImageMinus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TimeChange(ToHours, false);
        }

        private void ToMinutesImagePlus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TimeChange(ToMinutes, true, true);
        }

        private void ToMinutesImageMinus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            TimeChange(ToMinutes, false, true);
        }
    }
}
