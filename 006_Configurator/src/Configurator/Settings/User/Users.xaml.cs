/*
 * Lists the secret-menu users and lets the operator add users, change their own password or delete
 * a selected user. The window loads AuthorizationData at startup and rebuilds the list view from
 * it. After a child window returns DialogResult true, the window reloads from storage, because the
 * child saved its own copy. Deletion works on the same list by position, so the view rows and
 * SecretMenuUsers must stay in the same order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Configurator.Structs;
using Core.Cellular.Helpers;
using Core.Settings.Custom.Authorization;
using Helpers;
using ui.Shared.Helpers;

namespace Configurator.Settings.User
{
    /// <summary>
    /// One display row of the list. The password is always masked as "****", and the role is shown
    /// as its type description.
    /// </summary>
    class MenuUser
    {
        public string Phone { get; set; }
        public string Password { get; set; }
        public string Role { get; set; }
    }
    /// <summary>
    /// Логика взаимодействия для Users.xaml
    /// </summary>
    public partial class Users : Window
    {
        private string Phone { get; set; }
        /// <summary>
        /// Role of the logged-in operator; it is passed on to AddUser and checked when deleting.
        /// </summary>
        private SecretMenuUserRoleEnum Role { get; set; }
        private AuthorizationData AuthData { get; set; }

        /// <summary> Конструктор </summary>
        public Users(string phone, SecretMenuUserRoleEnum role)
        {
            InitializeComponent();
            Phone = phone;
            Role = role;
            AddButtonImage.Source = BitmapLoader.GetImage("Add64.png");
            EditButtonImage.Source = BitmapLoader.GetImage("Edit64.png");
            DeleteButtonImage.Source = BitmapLoader.GetImage("Delete64.png");
            wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            wizzardBottom.HideRightButton();
            wizzardBottom.OnButtonClick += wizzardBottom_OnButtonClick;
            AuthData = AuthSerializer.Deserialize();
            DrawData();
        }

        /// <summary> Обработка кнопок </summary>
        private void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            if (obj == WizardBottomButtonType.Exit)
                Close();
        }

        /// <summary>
        /// Rows are added in SecretMenuUsers order, so a selected index in the view points at the
        /// same user in AuthData. A new list is assigned on each call so the view shows the current
        /// data.
        /// </summary>
        private void DrawData()
        {
            List<MenuUser> users = new List<MenuUser>();
            foreach (SecretMenuUser user in AuthData.SecretMenuUsers)
            {
                users.Add(new MenuUser
                        {
                            Phone = PhoneFormatter.FormatPhone(user.SecretPhone, NumberFormatEnum.Readable),
                            Password = "****",
                            Role = user.Role.GetTypeDescription(),
                        }
                    );
            }
            UsersListView.ItemsSource = users;
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            AddUser addUser = new AddUser(Phone, Role);
            if (addUser.ShowDialog() == true)
            {
                AuthData = AuthSerializer.Deserialize();
                DrawData();
            }
        }

        /// <summary>
        /// Opens the password editor for the logged-in operator's own phone, not for the selected
        /// row.
        /// </summary>
        private void Border_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            EditPassword editPassword = new EditPassword(Phone);
            if (editPassword.ShowDialog() == true)
            {
                AuthData = AuthSerializer.Deserialize();
                DrawData();
            }
        }

        /// <summary>
        /// Deletion is refused for the operator's own account and, for a Collector, for any Admin.
        /// After a Yes answer, the user at the selected index is removed, the data is saved and the
        /// list is redrawn.
        /// </summary>
        private void Border_MouseDown_2(object sender, MouseButtonEventArgs e)
        {
            if (UsersListView.SelectedIndex != -1)
            {
                SecretMenuUser user = AuthData.SecretMenuUsers[UsersListView.SelectedIndex];
                if (user.SecretPhone == Phone)
                {
                    MessageBox.Show("Нельзя удалить себя", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if ((user.Role == SecretMenuUserRoleEnum.Admin) && (Role == SecretMenuUserRoleEnum.Collector))
                {
                    MessageBox.Show("Недостаточно прав для операции", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                if (MessageBox.Show(String.Format("Вы действительно хотите удалить пользователя {0}?", user.SecretPhone), "Внимание", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    AuthData.SecretMenuUsers.RemoveAt(UsersListView.SelectedIndex);
                    AuthSerializer.Serialize(AuthData);
                    DrawData();
                }
            }
        }
    }
}
