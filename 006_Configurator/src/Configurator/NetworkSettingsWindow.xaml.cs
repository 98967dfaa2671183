/*
 * Lets the user pick how the terminal connects: a local network entry plus one entry per
 * connection name from Entries.GetConnectionsNames. These are shown as checkboxes, and the Checked
 * and Unchecked handlers keep exactly one of them selected. Picking any entry other than the first
 * shows extra modem fields and fills the port from RegistryHelper. Apply writes the choice into
 * the shared Serializer<NetworkSettings>.Instance, saves it and returns DialogResult true; Exit,
 * after confirmation, closes without a result, so the caller sees false.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Core.Settings.Custom.Network;
using Core.Store;
using ConnectionTypeEnum = Core.Settings.Custom.Network.ConnectionTypeEnum;
using TextBox = System.Windows.Controls.TextBox;
using Label = System.Windows.Controls.Label;
using CheckBox = System.Windows.Controls.CheckBox;

namespace Configurator
{
    public partial class NetworkSettingsWindow : Window
    {
        /// <summary>
        /// Index 0 is always the local network box; the rest follow in the order the connection
        /// names were returned.
        /// </summary>
        private List<CheckBox> checkBoxes = new List<CheckBox>();
        
        public NetworkSettingsWindow()
        {
            InitializeComponent();
            wizard.SetStepName("Настройка соединения с Интернет");
            wizard.SetActiveStep(3);
            wizzardBottom.OnButtonClick += wizzardBottom_onButtonClick;
            PrepareConnectionsPanel();
        }

        private void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                foreach (var box in checkBoxes)
                {
                    // Clearing the others raises their Unchecked handler, which leaves them
                    // cleared because the sender is already checked and HasChecked is therefore
                    // true.
                    if (!box.Equals(sender))
                    {
                        box.IsChecked = false;
                    }
                }
                
                // Only the local network box carries a Tag, so a null Tag marks a modem connection
                // and reveals the additional group.
                if (checkBox.Tag == null)
                {
                    additionalGB.Visibility = Visibility.Visible;
                }
                else
                {
                    additionalGB.Visibility = Visibility.Hidden;
                }

                // Skipped while the list is still empty, which happens when the local network box
                // is first checked during PrepareConnectionsPanel.
                if (checkBoxes.Count != 0 && !checkBoxes[0].Equals(sender))
                {
                    portName.Text = Network.RegistryHelper.GetModemPortName(checkBox.Content.ToString());
                }

            }
        }

        /// <summary>
        /// Re-checks a box the user tries to clear when no other box is checked, so one selection
        /// always remains.
        /// </summary>
        private void checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null && !HasChecked)
            {
                checkBox.IsChecked = true;
                e.Handled = true;
            }
        }

        private void PrepareConnectionsPanel()
        {
            CheckBox localNetCheckBox = new CheckBox()
            {
                Content = "Локальная сеть",
                LayoutTransform = new System.Windows.Media.ScaleTransform(2, 2)
            };
            localNetCheckBox.Checked += checkBox_Checked;
            localNetCheckBox.Unchecked += checkBox_Unchecked;
            // Tag is set before IsChecked so that the Checked handler, which fires at once, treats
            // this box as local and hides the additional group.
            localNetCheckBox.Tag = new Object();
            localNetCheckBox.IsChecked = true;
            connectionsPanel.Children.Add(localNetCheckBox);
            checkBoxes.Add(localNetCheckBox);
            // A null result leaves local network as the only option.
            string[] connections = Network.ExternalLibsWrappers.Entries.GetConnectionsNames();
            if (connections != null)
            {
                foreach (string s in connections)
                {
                    CheckBox checkBox = new CheckBox()
                    {
                        Content = s,
                        LayoutTransform = new System.Windows.Media.ScaleTransform(2, 2)
                    };
                    checkBox.Checked += checkBox_Checked;
                    checkBox.Unchecked += checkBox_Unchecked;
                    checkBoxes.Add(checkBox);
                    connectionsPanel.Children.Add(checkBox);
                }
            }
        }

        /// <summary>
        /// A null IsChecked counts as unchecked.
        /// </summary>
        private Boolean HasChecked {
            get {
                foreach (var box in checkBoxes) {
                    if (box.IsChecked.HasValue) {
                        if (box.IsChecked.Value) {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the first checked box in list order, or null when none is checked.
        /// </summary>
        private CheckBox GetSelectCheckBox {
            get {
                foreach (var box in checkBoxes) {
                    if (box.IsChecked.HasValue) {
                        if (box.IsChecked.Value) {
                            return box;
                        }
                    }
                }
                return null;
            }
        }

        private void wizzardBottom_onButtonClick(Configurator.Structs.WizardBottomButtonType obj)
        {
            if (obj == Configurator.Structs.WizardBottomButtonType.Apply)
            {
                CheckBox selectCheckBox = GetSelectCheckBox;
                NetworkSettings settings = Serializer<NetworkSettings>.Instance;
                // Comparing with checkBoxes[0] identifies the local network choice; the connection
                // name, port and APN are only updated for modem choices.
                if (checkBoxes[0].Equals(selectCheckBox))
                {
                    settings.ConnectionType = ConnectionTypeEnum.LocalNetwork;
                }
                else
                {
                    settings.ConnectionType = ConnectionTypeEnum.Modem;
                    settings.ConnectionName = selectCheckBox.Content.ToString();
                    settings.ModemPort = portName.Text;
                    // The typed port, such as COM3, must be among the serial ports present now;
                    // otherwise the dialog stays open and nothing is saved.
                    if (!SerialPort.GetPortNames().Contains(settings.ModemPort))
                    {
                        MessageBox.Show("Заданный порт не существует", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                    // When the APN box is unchecked, AccessPointName keeps whatever value the
                    // loaded settings already held.
                    if (handleAPNCheckBox.IsChecked.HasValue) {
                        if (handleAPNCheckBox.IsChecked.Value) {
                            settings.AccessPointName = apnStringValue.Text;
                            if (string.IsNullOrEmpty(settings.AccessPointName))
                            {
                                MessageBox.Show("Не задана строка инициализации модема", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                                return;
                            }
                        }

                    }
                }
                // Persists the shared instance that was modified above.
                Serializer<NetworkSettings>.Serialize();
                DialogResult = true;
                Close();
            }
            if (obj == Configurator.Structs.WizardBottomButtonType.Exit && MessageBox.Show("Вы действительно хотите завершить процесс авторизации терминала и выйти?", "Внимание", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Close();
            }
        }

        /// <summary>
        /// Shows or hides the three APN controls together; a null IsChecked leaves them as they
        /// are.
        /// </summary>
        private void CheckBoxAccessPointNameSet(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null) {
                if (checkBox.IsChecked.HasValue) {
                    if (checkBox.IsChecked.Value) {
                        apnStringLabel.Visibility = Visibility.Visible;
                        apnStringValue.Visibility = Visibility.Visible;
                        apnStringNote.Visibility = Visibility.Visible;
                    } else {
                        apnStringLabel.Visibility = Visibility.Hidden;
                        apnStringValue.Visibility = Visibility.Hidden;
                        apnStringNote.Visibility = Visibility.Hidden;
                    }
                }
            }
        }
    }
}
