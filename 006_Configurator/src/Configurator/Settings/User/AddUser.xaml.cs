/*
 * Creates a secret-menu user through an on-screen keyboard. Key presses are appended to whichever
 * of the phone or password boxes has focus, a grid click removes the last character, and the
 * delete button moves to the row of the focused box. Apply checks the phone length, that the
 * passwords match and are not empty, the operator's rights and uniqueness, stopping at the first
 * failure with a message. On success the user is added to the AuthorizationData loaded at
 * construction, the data is written back, and DialogResult is set to true.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Configurator.Structs;
using Core.Cellular.Helpers;
using Core.Settings.Custom.Authorization;
using Helpers.Checkers;


namespace Configurator.Settings.User
{
    /// <summary>
    /// Логика взаимодействия для AddUser.xaml
    /// </summary>
    public partial class AddUser : Window
    {
        /// <summary>
        /// Loaded once in the constructor and written back in full only when Apply succeeds.
        /// </summary>
        private AuthorizationData AuthData { get; set; }
        private string Phone { get; set; }
        /// <summary>
        /// Role of the operator who opened the window; it limits which role may be created.
        /// </summary>
        private SecretMenuUserRoleEnum Role { get; set; }

        /// <summary> Конструктор </summary>
        public AddUser(string phone, SecretMenuUserRoleEnum role)
        {
            InitializeComponent();
            Phone = phone;
            Role = role;
            DeleteLabel.Content = String.Format("<- Стереть");
            keyboard.IsVisibleEnterButton = false;
            keyboard.KeyboardClick += new Action<string>(keyboard_KeyboardClick);
            PhoneTextBox.Focus();
            wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            wizzardBottom.OnButtonClick += wizzardBottom_OnButtonClick;
            AuthData = AuthSerializer.Deserialize();
        }

        void keyboard_KeyboardClick(string obj)
        {
            if (!String.IsNullOrEmpty(obj))
            {
                // The phone box accepts digits only and stops at 10 characters. For example, with
                // 9 digits entered one more is appended, and an 11th is ignored.
                if ((PhoneTextBox.IsFocused) && (PhoneTextBox.Text.Length < 10) && InputChecker.IsOnlyDigits(obj))
                {
                    PhoneTextBox.Text += obj;
                    PhoneTextBox.SelectionStart = PhoneTextBox.Text.Length;
                }
                // Password boxes accept any non-empty key text, with no digit or length limit.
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
        /// Moves the PasswordBox caret by calling its non-public Select method through reflection,
        /// since PasswordBox has no public selection API. Passing the password length with a zero
        /// length keeps the caret at the end.
        /// </summary>
        private void SetSelection(PasswordBox passwordBox, int start, int length)
        {
            passwordBox.GetType().GetMethod("Select",
             BindingFlags.Instance | BindingFlags.NonPublic)
             .Invoke(passwordBox, new object[] { start, length });
        }

        /// <summary>
        /// Removes the last character of the focused box, and leaves an empty box as it is.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((PhoneTextBox.IsFocused) && (PhoneTextBox.Text.Length > 0))
            {
                PhoneTextBox.Text = PhoneTextBox.Text.Substring(0, PhoneTextBox.Text.Length - 1);
                PhoneTextBox.SelectionStart = PhoneTextBox.Text.Length;
            }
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

        private void PhoneTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Rows 1 to 3 follow the phone, password and confirmation boxes, so the delete button
            // sits next to the box it edits.
            Grid.SetRow(DeleteButton, 1);
        }

        private void PasswordTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            Grid.SetRow(DeleteButton, 2);
        }

        private void PasswordTextBox2_GotFocus(object sender, RoutedEventArgs e)
        {
            Grid.SetRow(DeleteButton, 3);
        }

        /// <summary> Обработка кнопок </summary>
        private void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            if (obj == WizardBottomButtonType.Apply)
            {
                // Because the keyboard only appends digits, 10 characters here means a 10-digit
                // number.
                if (PhoneTextBox.Text.Length != 10)
                {
                    MessageBox.Show("Номер телефона должен состоять из 10 цифр", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (PasswordTextBox.Password != PasswordTextBox2.Password)
                {
                    MessageBox.Show("Пароль и подтверждение пароля не совпадают", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (string.IsNullOrEmpty(PasswordTextBox.Password))
                {
                    MessageBox.Show("Пароль не может быть пустым", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // A Collector may create only Collectors; only an Admin operator can create
                // another Admin.
                if ((Role == SecretMenuUserRoleEnum.Collector) && (GetSelectedRole() == SecretMenuUserRoleEnum.Admin))
                {
                    MessageBox.Show("Вы не можете создать пользователя с такими правами", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (AuthData.IsSecretMenuUser(PhoneTextBox.Text))
                {
                    MessageBox.Show("Пользователь с таким телефоном уже существует", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // The new user is saved in full before the window closes; DialogResult true tells
                // the Users window to reload from storage.
                AuthData.AddSecretMenuUser(PhoneTextBox.Text, PasswordTextBox.Password, GetSelectedRole());
                AuthSerializer.Serialize(AuthData);
                DialogResult = true;
                Close();
            }
            if (obj == WizardBottomButtonType.Exit)
                Close();
        }

        /// <summary>
        /// Index 0 means Admin, and any other index, including -1 for no selection, means
        /// Collector.
        /// </summary>
        private SecretMenuUserRoleEnum GetSelectedRole()
        {
            if (RoleComboBox.SelectedIndex == 0)
                return SecretMenuUserRoleEnum.Admin;
            return SecretMenuUserRoleEnum.Collector;
        }
    }
}
