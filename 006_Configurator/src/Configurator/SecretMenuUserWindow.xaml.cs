/*
 * Collects a secret-menu login during the setup wizard: a phone number and a password typed twice.
 * Input comes mainly through an on-screen keyboard whose clicks go to whichever of the three
 * fields has focus. A delete button, moved to the focused field's grid row, removes the last
 * character. Apply checks that the phone is exactly ten digits, that the password is non-empty and
 * that both passwords match, then adds an Admin user to the stored authorization data and returns
 * DialogResult true.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Configurator.Structs;
using Configurator.Controls;
using Core.Settings.Custom.Authorization;

namespace Configurator
{
    public partial class SecretMenuUserWindow : Window
    {
        public SecretMenuUserWindow()
        {
            InitializeComponent();
            wizard.SetStepName("Настройка входа в секретное меню");
            wizard.SetActiveStep(2);
            wizzardBottom.OnButtonClick += wizzardBottom_onButtonClick;
            keyboard.KeyboardClick += keyboard_KeyboardClick;
            keyboard.IsCapsLock = false;
            keyboard.IsVisibleEnterButton = false;
            phoneTb.Focus();
            deleteLabel.Content = "<- Стереть";
        }

        /// <summary>
        /// Empty keys are ignored. The phone field takes a key only while it holds fewer than 10
        /// characters and the key starts with a digit, so with 9 digits one more is accepted and
        /// further keys are dropped; the password fields accept any key text.
        /// </summary>
        private void keyboard_KeyboardClick(string obj)
        {
            if (!String.IsNullOrEmpty(obj))
            {
                if (phoneTb.IsFocused)
                {
                    if (phoneTb.Text.Length < 10 && Char.IsDigit(obj[0]))
                    {
                        phoneTb.Text += obj;
                        // Keeps the caret at the end after appending.
                        phoneTb.SelectionStart = phoneTb.Text.Length;
                    }
                }
                if (passwordTb.IsFocused)
                {
                    passwordTb.Password += obj;
                    SetSelection(passwordTb, passwordTb.Password.Length, 0);
                }
                if (confirmPasswordTb.IsFocused)
                {
                    confirmPasswordTb.Password += obj;
                    SetSelection(confirmPasswordTb, confirmPasswordTb.Password.Length, 0);
                }
            }
        }

        private void wizzardBottom_onButtonClick(WizardBottomButtonType obj)
        {
            if (obj == WizardBottomButtonType.Apply)
            {
                // Both the length and the digit check must pass; for example, 9 digits, or 10
                // characters that include a letter, are rejected and the window stays open.
                if (phoneTb.Text.Length != 10 || !Helpers.Checkers.InputChecker.IsOnlyDigits(phoneTb.Text))
                {
                    MessageBox.Show("Заведомо неверный номер телефона", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                if (string.IsNullOrEmpty(passwordTb.Password))
                {
                    MessageBox.Show("Заведомо неверный пароль пользователя", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                if (passwordTb.Password != confirmPasswordTb.Password)
                {
                    MessageBox.Show("Пароль и его подтверждение не совпадают", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                // Reads the stored data again, appends the user and writes the whole object back,
                // independently of the copy App loaded.
                AuthorizationData authorizationData = AuthSerializer.Deserialize();
                authorizationData.AddSecretMenuUser(phoneTb.Text, passwordTb.Password, SecretMenuUserRoleEnum.Admin);
                AuthSerializer.Serialize(authorizationData);
                DialogResult = true;
                Close();
            }
            // Closing without setting DialogResult makes the caller's ShowDialog return false,
            // which stops the wizard.
            if (obj == WizardBottomButtonType.Exit && MessageBox.Show("Вы действительно хотите завершить процесс авторизации терминала и выйти?", "Внимание", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Close();
            }
        }

        /// <summary>
        /// Moves the caret by invoking the PasswordBox's non-public instance method named Select
        /// through reflection, with start and length; callers pass the password length and zero to
        /// place it at the end.
        /// </summary>
        private void SetSelection(System.Windows.Controls.PasswordBox passwordBox, int start, int length)
        {
            passwordBox.GetType().GetMethod("Select", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(passwordBox, new object[] { start, length });
        }

        private void deleteBtn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (phoneTb.IsFocused && phoneTb.Text.Length > 0)
            {
                phoneTb.Text = phoneTb.Text.Substring(0, phoneTb.Text.Length - 1);
                phoneTb.SelectionStart = phoneTb.Text.Length;
            }
            if (passwordTb.IsFocused && passwordTb.Password.Length > 0)
            {
                passwordTb.Password = passwordTb.Password.Substring(0, passwordTb.Password.Length - 1);
                SetSelection(passwordTb, passwordTb.Password.Length, 0);
            }
            if (confirmPasswordTb.IsFocused && confirmPasswordTb.Password.Length > 0)
            {
                confirmPasswordTb.Password = confirmPasswordTb.Password.Substring(0, confirmPasswordTb.Password.Length - 1);
                SetSelection(confirmPasswordTb, confirmPasswordTb.Password.Length, 0);
            }
        }

        /// <summary>
        /// Rows 0, 1 and 2 correspond to the phone, password and confirmation fields, keeping the
        /// delete button beside the focused field.
        /// </summary>
        private void terminalTb_GotFocus(object sender, RoutedEventArgs e)
        {
            if (phoneTb.Equals(sender))
            {
                System.Windows.Controls.Grid.SetRow(deleteBtn, 0);
            }
            if (passwordTb.Equals(sender))
            {
                System.Windows.Controls.Grid.SetRow(deleteBtn, 1);
            }
            if (confirmPasswordTb.Equals(sender))
            {
                System.Windows.Controls.Grid.SetRow(deleteBtn, 2);
            }
        }
    }
}
