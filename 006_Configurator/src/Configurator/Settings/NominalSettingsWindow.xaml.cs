using System.Windows;
using System.Windows.Controls;
using Configurator.Structs;
using Core.Settings.Common.BanknoteNominal;

namespace Configurator.Settings
{
    /// <summary>
    /// Запрет приема купюр по номиналам
    /// </summary>
    public partial class NominalSettingsWindow : Window
    {
        public NominalSettingsWindow()
        {
            this.InitializeComponent();

            this.wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            this.wizzardBottom.OnButtonClick += this.wizzardBottom_OnButtonClick;

            foreach (BanknoteNominalItem item in BanknoteNominalWrapper.Model)
            {
                NominalsPanel.Children.Add(new CheckBox
                {
                    Content = string.Format("{0} руб.", item.Nominal),
                    Tag = item,
                    IsChecked = !item.IsBanned,
                    Margin = new Thickness(0, 3, 0, 3)
                });
            }
        }

        void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            switch (obj)
            {
                case WizardBottomButtonType.Apply:
                    foreach (CheckBox box in NominalsPanel.Children)
                    {
                        ((BanknoteNominalItem)box.Tag).IsBanned = box.IsChecked != true;
                    }

                    BanknoteNominalWrapper.Serialize();

                    MessageBox.Show("Настройки успешно сохранены!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
                case WizardBottomButtonType.Exit:
                    this.Close();
                    break;
            }
        }
    }
}
