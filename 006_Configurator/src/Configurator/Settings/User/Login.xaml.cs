/*
 * Login window of the configurator: the phone number and password are typed on an on-screen
 * keyboard, and a delete area erases the last character of the focused field. Stored authorization
 * data is loaded once in the constructor. Apply checks the pair against it and, on success, closes
 * this window and opens Users for the matching user's SecretPhone and Role. Exit only closes the
 * window.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Windows;
using Configurator.Structs;
using System.Windows.Controls;
using System.Windows.Input;
using Helpers.Checkers;
using Core.Settings.Custom.Authorization;

namespace Configurator.Settings.User
{
    public partial class Login : Window
    {
        private AuthorizationData AuthData { get; set; }

        public Login()
        {
            InitializeComponent();

            this.DeleteLabel.Content = "<- Стереть";

            // The keyboard's Enter key is hidden, so a login can be submitted only through the
            // bottom bar's Apply.
            this.keyboard.IsVisibleEnterButton = false;
            this.keyboard.KeyboardClick += keyboard_KeyboardClick;

            this.PhoneTextBox.Focus();

            this.wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            this.wizzardBottom.OnButtonClick += wizzardBottom_OnButtonClick;

            // Loaded once per window. Credential changes made after the window opens are not seen
            // by this instance.
            this.AuthData = AuthSerializer.Deserialize();
        }

        private void keyboard_KeyboardClick(string obj)
        {
            if (!String.IsNullOrEmpty(obj))
            {
                // The phone field accepts only digit keys and stops at 10 characters, so an
                // eleventh digit is ignored. A key pressed while neither field has focus is
                // dropped.
                if (this.PhoneTextBox.IsFocused && this.PhoneTextBox.Text.Length < 10 && InputChecker.IsOnlyDigits(obj))
                {
                    this.PhoneTextBox.Text += obj;
                    // Moves the caret to the end, so later keys keep appending at the end.
                    this.PhoneTextBox.SelectionStart = this.PhoneTextBox.Text.Length;
                }

                if (this.PasswordTextBox.IsFocused)
                {
                    this.PasswordTextBox.Password += obj;
                    // PasswordBox has no public way to place the caret, so its non-public Select
                    // method is called through reflection.
                    SetSelection(this.PasswordTextBox, this.PasswordTextBox.Password.Length, 0);
                }
            }
        }

        private void SetSelection(PasswordBox passwordBox, int start, int length)
        {
            passwordBox.GetType().GetMethod("Select", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(passwordBox, new object[] { start, length });  
        }

        /// <summary>
        /// A press on the delete area removes the last character of whichever field has focus. An
        /// empty field is left unchanged.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.PhoneTextBox.IsFocused && this.PhoneTextBox.Text.Length > 0)
            {
                this.PhoneTextBox.Text = this.PhoneTextBox.Text.Substring(0, this.PhoneTextBox.Text.Length - 1);

                this.PhoneTextBox.SelectionStart = this.PhoneTextBox.Text.Length;
            }

            if (this.PasswordTextBox.IsFocused && this.PasswordTextBox.Password.Length > 0)
            {
                this.PasswordTextBox.Password = this.PasswordTextBox.Password.Substring(0, this.PasswordTextBox.Password.Length - 1);

                SetSelection(this.PasswordTextBox, this.PasswordTextBox.Password.Length, 0);
            }
        }

        private void PhoneTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Moves the delete button to the grid row of the focused field: row 1 for the phone,
            // row 2 for the password.
            Grid.SetRow(this.DeleteButton, 1);
        }

        private void PasswordTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            Grid.SetRow(this.DeleteButton, 2);
        }

        private void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            if (obj == WizardBottomButtonType.Apply)
            {
                if (this.AuthData.IsValidPassword(this.PhoneTextBox.Text, this.PasswordTextBox.Password))
                {
                    var user = this.AuthData.GetUserByPhone(this.PhoneTextBox.Text);

                    // This window closes before ShowDialog, so only the Users dialog stays open,
                    // and this handler waits until that dialog closes.
                    var nextPage = new Users(user.SecretPhone, user.Role);

                    this.Close();

                    nextPage.ShowDialog();
                }
                else
                {
                    // The same message is shown for an unknown phone number and for a wrong
                    // password.
                    MessageBox.Show("Пользователь с таким логином и паролем не найден!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Hand);
                }               
            }

            if (obj == WizardBottomButtonType.Exit)
            {
                this.Close();
            }
        }
    }
}
