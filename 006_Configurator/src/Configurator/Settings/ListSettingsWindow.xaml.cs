using System.Windows;
using Configurator.Structs;
using Core.Settings.Common.Lists;

namespace Configurator.Settings
{
    /// <summary>
    /// Белый (без комиссии) и черный списки реквизитов
    /// </summary>
    public partial class ListSettingsWindow : Window
    {
        public ListSettingsWindow()
        {
            this.InitializeComponent();

            this.wizzardBottom.HideRightButton();
            this.wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            this.wizzardBottom.OnButtonClick += this.wizzardBottom_OnButtonClick;

            DrawList();
        }

        private void DrawList()
        {
            ListElements.ItemsSource = null;
            ListElements.ItemsSource = ListsWrapper.Model;
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(AccountBox.Text))
            {
                ListsWrapper.Add(AccountBox.Text.Trim(), (ListType)ListTypeBox.SelectedIndex);
                AccountBox.Text = string.Empty;
                DrawList();
            }
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            ListElement element = ListElements.SelectedItem as ListElement;
            if (element != null)
            {
                ListsWrapper.Remove(element.Account);
                DrawList();
            }
        }

        void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            if (obj == WizardBottomButtonType.Exit)
            {
                this.Close();
            }
        }
    }
}
