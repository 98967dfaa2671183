/*
 * Runs the authorization step of the setup wizard. The user enters a terminal number, a login and
 * a password twice through an on-screen keyboard, and Apply checks the values and writes them
 * through AuthSerializer. Keyboard and delete input go only to the field that has focus, and the
 * delete button moves to that field's grid row. A successful Apply closes the window with
 * DialogResult true, while Exit closes it only after a Yes confirmation.
 */
namespace Configurator
{
    using Core.Settings.Custom.Authorization;
    using global::Configurator.Controls;
    using global::Configurator.Structs;
    using Helpers.Checkers;
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ui.Shared.Controls;

    /// <summary>
    /// Логика взаимодействия для AuthorizationWindow.xaml
    /// </summary>
    public partial class AuthorizationWindow : Window
    {
        /// <summary>
        /// Lower bounds checked on Apply; no upper bound is enforced for login or password.
        /// </summary>
        private const int MIN_LOGIN_LENGTH = 6;
        private const int MIN_PASSWORD_LENGTH = 8;

        /// <summary>
        /// Wires the footer and keyboard handlers, turns caps lock off, hides the keyboard's Enter
        /// key and focuses the terminal field so the first key presses go there.
        /// </summary>
        public AuthorizationWindow()
        {
            InitializeComponent();
            wizard.SetStepName("Ввод авторизационных данных");
            wizard.SetActiveStep(1);
            wizzardBottom.OnButtonClick += new Action<WizardBottomButtonType>(wizzardBottom_onButtonClick);

            keyboard.KeyboardClick += new Action<string>(keyboard_KeyboardClick);
            keyboard.IsCapsLock = false;
            keyboard.IsVisibleEnterButton = false;

            terminalTb.Focus();
            deleteLabel.Content = "<- Стереть";
        }

        /// <summary>
        /// Appends the key text to the focused field and moves the caret to its end; null or empty
        /// text is ignored. The terminal field takes a key only while it holds fewer than 7
        /// characters and the text starts with a digit, e.g. with 123456 shown, 7 is appended and
        /// the next digit is dropped.
        /// </summary>
        private void keyboard_KeyboardClick(string obj)
        {
            if (!string.IsNullOrEmpty(obj))
            {
                if (terminalTb.IsFocused && terminalTb.Text.Length < 7 && Char.IsDigit(obj[0]))
                {
                    terminalTb.Text += obj;
                    terminalTb.SelectionStart = terminalTb.Text.Length;
                }
                if (loginTb.IsFocused)
                {
                    loginTb.Text += obj;
                    loginTb.SelectionStart = loginTb.Text.Length;
                }
                if (passwordTb.IsFocused)
                {
                    passwordTb.Password += obj;
                    // PasswordBox has no public caret property, so the caret is moved through
                    // SetSelection with zero length.
                    this.SetSelection(passwordTb, passwordTb.Password.Length, 0);
                }
                if (confirmPasswordTb.IsFocused)
                {
                    confirmPasswordTb.Password += obj;
                    this.SetSelection(confirmPasswordTb, confirmPasswordTb.Password.Length, 0);
                }
            }
        }

        /// <summary>
        /// Apply runs the checks in order and stops at the first failure with a message, leaving
        /// the window open with its input intact.
        /// </summary>
        private void wizzardBottom_onButtonClick(WizardBottomButtonType obj)
        {
            switch (obj)
            {
                case WizardBottomButtonType.Apply:
                    // Exactly 7 digits are required, matching the keyboard cap; 7 digits always
                    // fit an int, so int.Parse below cannot overflow.
                    if (terminalTb.Text.Length != 7 || !InputChecker.IsOnlyDigits(terminalTb.Text))
                    {
                        MessageBox.Show("Заведомо неверный номер терминала", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                    if (loginTb.Text.Length < MIN_LOGIN_LENGTH)
                    {
                        MessageBox.Show("Заведомо неверный логин персоны", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                    if (passwordTb.Password.Length < MIN_PASSWORD_LENGTH)
                    {
                        MessageBox.Show("Заведомо неверный пароль персоны", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                    if (passwordTb.Password != confirmPasswordTb.Password)
                    {
                        MessageBox.Show("Пароль и его подтверждение не совпадают", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    AuthSerializer.Serialize(new AuthorizationData()
                    {
                        TerminalId = int.Parse(terminalTb.Text),
                        Login = loginTb.Text,
                        Password = passwordTb.Password
                    });

                    // The caller of ShowDialog can tell a saved authorization from an exit, which
                    // closes without setting DialogResult.
                    this.DialogResult = true;
                    this.Close();
                    break;
                case WizardBottomButtonType.Exit:
                    if (MessageBox.Show("Вы действительно хотите завершить процесс авторизации терминала и выйти?", "Внимание", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        this.Close();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Invokes the PasswordBox's non-public instance Select(start, length) method through
        /// reflection, so it depends on that method existing on the runtime type.
        /// </summary>
        private void SetSelection(PasswordBox passwordBox, int start, int length)
        {
            passwordBox.GetType().GetMethod("Select", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(passwordBox, new object[] { start, length });
        }

        /// <summary>
        /// Removes the last character of the focused field and puts the caret at the end; an empty
        /// field is skipped, so Substring never gets a negative length.
        /// </summary>
        private void deleteBtn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (terminalTb.IsFocused && terminalTb.Text.Length > 0)
            {
                terminalTb.Text = terminalTb.Text.Substring(0, terminalTb.Text.Length - 1);
                terminalTb.SelectionStart = terminalTb.Text.Length;
            }
            if (loginTb.IsFocused && loginTb.Text.Length > 0)
            {
                loginTb.Text = loginTb.Text.Substring(0, loginTb.Text.Length - 1);
                loginTb.SelectionStart = loginTb.Text.Length;
            }
            if (passwordTb.IsFocused && passwordTb.Password.Length > 0)
            {
                passwordTb.Password = passwordTb.Password.Substring(0, passwordTb.Password.Length - 1);
                this.SetSelection(passwordTb, passwordTb.Password.Length, 0);
            }
            if (confirmPasswordTb.IsFocused && confirmPasswordTb.Password.Length > 0)
            {
                confirmPasswordTb.Password = confirmPasswordTb.Password.Substring(0, confirmPasswordTb.Password.Length - 1);
                this.SetSelection(confirmPasswordTb, confirmPasswordTb.Password.Length, 0);
            }
        }

        /// <summary>
        /// Shared focus handler for all four fields: it compares the sender with each one and moves
        /// the delete button to grid row 0 to 3, beside the field now taking input.
        /// </summary>
        private void terminalTb_GotFocus(object sender, RoutedEventArgs e)
        {
            if (terminalTb.Equals(sender))
            {
                Grid.SetRow(deleteBtn, 0);
            }
            if (loginTb.Equals(sender))
            {
                Grid.SetRow(deleteBtn, 1);
            }
            if (passwordTb.Equals(sender))
            {
                Grid.SetRow(deleteBtn, 2);
            }
            if (confirmPasswordTb.Equals(sender))
            {
                Grid.SetRow(deleteBtn, 3);
            }
        }
    }
}
