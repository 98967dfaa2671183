/*
 * Changes the password of one secret-menu user, identified by the phone passed in. An on-screen
 * keyboard appends characters to whichever of the two password boxes has focus, and a grid click
 * deletes the last one. Apply requires both entries to match and be non-empty, sets the password
 * on that user inside the AuthorizationData loaded at construction, writes all the data back and
 * returns DialogResult true.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Configurator.Structs;
using Core.Cellular.Helpers;
using Core.Settings.Custom.Authorization;

namespace Configurator.Settings.User
{
    /// <summary>
    /// Логика взаимодействия для EditPassword.xaml
    /// </summary>
    public partial class EditPassword : Window
    {
        /// <summary>
        /// Read from storage once in the constructor; only Apply writes it back.
        /// </summary>
        private AuthorizationData AuthData { get; set; }
        /// <summary>
        /// Identifies the user whose password changes; it is also shown, formatted, in the header.
        /// </summary>
        private string Phone { get; set; }

        /// <summary> Конструктор </summary>
        public EditPassword(string phone)
        {
            InitializeComponent();
            Phone = phone;
            HeaderLabel.Content = String.Format("Смена пароля для пользователя {0}", PhoneFormatter.FormatPhone(phone, NumberFormatEnum.Readable));
            DeleteLabel.Content = String.Format("<- Стереть");
            keyboard.IsVisibleEnterButton = false;
            keyboard.KeyboardClick += new Action<string>(keyboard_KeyboardClick);
            PasswordTextBox.Focus();
            wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            wizzardBottom.OnButtonClick += wizzardBottom_OnButtonClick;
            AuthData = AuthSerializer.Deserialize();
        }

        /// <summary>
        /// Any non-empty key text is appended to the focused password box, and the caret is then
        /// moved to the end.
        /// </summary>
        void keyboard_KeyboardClick(string obj)
        {
            if (!String.IsNullOrEmpty(obj))
            {
                if (PasswordTextBox.IsFocused)
                {
                    PasswordTextBox.Password += obj;
                    SetSelection(PasswordTextBox, PasswordTextBox.Password.Length, 0);
                }
                if (PasswordTextBox2.IsFocused)
                {
                    PasswordTextBox2.Password += obj;
                    SetSelection(PasswordTextBox2, PasswordTextBox2.Password.Length, 0);
                }
            }
        }

        /// <summary>
        /// PasswordBox has no public way to set the caret, so its non-public Select method is
        /// invoked by reflection with a start and a length.
        /// </summary>
        private void SetSelection(PasswordBox passwordBox, int start, int length)
        {
            passwordBox.GetType().GetMethod("Select",
            BindingFlags.Instance | BindingFlags.NonPublic)
             .Invoke(passwordBox, new object[] { start, length });
        }

        /// <summary>
        /// Deletes the last character of the focused password box; an empty box is left as it is.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (PasswordTextBox.IsFocused && PasswordTextBox.Password.Length > 0)
            {
                PasswordTextBox.Password = PasswordTextBox.Password.Substring(0, PasswordTextBox.Password.Length - 1);
                SetSelection(PasswordTextBox, PasswordTextBox.Password.Length, 0);
            }
            if (PasswordTextBox2.IsFocused && PasswordTextBox2.Password.Length > 0)
            {
                PasswordTextBox2.Password = PasswordTextBox2.Password.Substring(0, PasswordTextBox2.Password.Length - 1);
                SetSelection(PasswordTextBox2, PasswordTextBox2.Password.Length, 0);
            }
        }

        /// <summary>
        /// Moves the delete button into row 1 or row 2 to sit beside whichever password box has
        /// focus.
        /// </summary>
        private void PasswordTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            Grid.SetRow(DeleteButton, 1);
        }

        private void PasswordTextBox2_GotFocus(object sender, RoutedEventArgs e)
        {
            Grid.SetRow(DeleteButton, 2);
        }

        /// <summary> Обработка кнопок </summary>
        private void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            if (obj == WizardBottomButtonType.Apply)
            {
                // The match check runs before the empty check, so two empty boxes report an empty
                // password, not a mismatch.
                if (PasswordTextBox.Password != PasswordTextBox2.Password)
                {
                    MessageBox.Show("Пароль и подтверждение пароля не совпадают", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (String.IsNullOrEmpty(PasswordTextBox.Password))
                {
                    MessageBox.Show("Пароль не может быть пустым", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // The password is changed on the user object held in AuthData, and the whole data
                // is then serialized.
                AuthData.GetUserByPhone(Phone).UserPassword = PasswordTextBox.Password;
                AuthSerializer.Serialize(AuthData);
                DialogResult = true;
                Close();
            }
            if (obj == WizardBottomButtonType.Exit)
                Close();
        }
    }
}
