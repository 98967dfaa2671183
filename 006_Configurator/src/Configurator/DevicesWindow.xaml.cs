/*
 * Lets the operator pick a model, serial port and port settings for each of seven terminal devices
 * (bill acceptor, printer, coin acceptor, watchdog, coin hopper, bill dispenser and cashless),
 * then checks the choices and saves them as a HardwareSettings. The constructor fills every combo
 * box with port names, model names and nominals. On load, and again on refresh, FindHardware runs
 * on a worker thread while a modal WaitWindow blocks the UI thread; its result is marshalled back
 * through the Dispatcher to preselect detected devices and close the wait window. The
 * _constructorIsLoaded flag keeps the selection handlers inert while lists are being filled. Apply
 * validates in two stages and writes the settings through Serializer<HardwareSettings>.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO.Ports;
using Helpers.Tracing;
using hardware.Common.Enums;
using Core.Settings.Custom.Hardware.Devices;
using Core.Settings.Custom.Hardware;
using Core.Store;
using hardware.Common.Helpers;
using Helpers;
using hardware.Common.PortSettings;
using ui.Shared.Helpers;
using Configurator.Controls;
using Configurator.Structs;
using Configurator.Hardware;
using System.Threading;

namespace Configurator
{
    public partial class DevicesWindow : Window
    {
        /// <summary>
        /// Modal dialog shown while detection runs, and closed by the Dispatcher callback in
        /// FindHardware. That callback can only run once the UI thread pumps messages, which first
        /// happens inside ShowDialog. So the property is always assigned before the callback reads
        /// it.
        /// </summary>
        private WaitWindow WaitWindow { get; set; }
        /// <summary>
        /// While false, every *_SelectionChanged handler returns at once, so selections made from
        /// code (IsSelected in LoadDevices) neither toggle controls nor reset port settings.
        /// FindHardware sets it from the worker thread right after queuing its UI callback, so
        /// handlers fired by that callback may already see it true.
        /// </summary>
        bool _constructorIsLoaded;
        /// <summary>
        /// Enum member name left out of every model list, because each list begins with its own
        /// localized "none" entry instead.
        /// </summary>
        const string NO_DEVICE = "None";

        /// <summary>
        /// InitializeComponent must run first so the combo boxes exist. The three Load calls then
        /// append ports, models and nominals while _constructorIsLoaded is still false, so the
        /// selection handlers do nothing during construction.
        /// </summary>
        public DevicesWindow()
        {
            InitializeComponent();
            wizard.SetStepName("Настройка оборудования");
            // Marks this window as step 4 in the shared wizard header.
            wizard.SetActiveStep(4);
            // The bottom bar raises one event for all its buttons. The handler below branches on
            // which button it was.
            wizzardBottom.OnButtonClick += new Action<WizardBottomButtonType>(wizzardBottom_onButtonClick);
            findImage.Source = (ImageSource)BitmapLoader.GetImage("Refresh.png");
            LoadPortsArray();
            LoadDevices();
            LoadMoneyNominals();
        }

        /// <summary>
        /// Apply builds one line per device from the form, rejects missing ports, nominals or
        /// credentials, then binds the lines into a fresh HardwareSettings and saves it. Any
        /// failure shows a message and returns, leaving the window open and nothing written. Exit
        /// only closes after a Yes confirmation.
        /// </summary>
        void wizzardBottom_onButtonClick(WizardBottomButtonType obj)
        {
            switch (obj)
            {
                case WizardBottomButtonType.Apply:
                    var validatorModel = new ValidatorLine
                                             {
                                                 Model = ConverterType.GetValidatorModel(this.validatorModel.SelectedValue.ToString()),
                                                 PortName = validatorPort.Text,
                                                 Settings = this.validatorPortSettings.Model
                                             };
                    // The printer model is read from SelectionBoxItem, the content displayed in
                    // the closed combo, rather than from SelectedValue as the other devices do.
                    var pModel = printerModel.SelectionBoxItem.ToString();
                    // For WindowsPrinter a fixed port string is stored instead of the port box
                    // text. printerModel_SelectionChanged disables and clears that box for this
                    // model.
                    var printerLine = new PrinterLine
                                           {
                                               Model = ConverterType.GetPrinterModel(pModel),
                                               PortName =
                                                   ConverterType.GetPrinterModel(pModel) ==
                                                   PrinterModel.WindowsPrinter
                                                       ? "xxx"
                                                       : this.printerPort.Text,
                                               Settings = this.printerPortSettings.Model
                                           };
                    var coinSolveModel = new CoinSolveLine
                                             {
                                                 Model = ConverterType.GetCoinSolveModel(this.coinSolveModel.SelectedValue.ToString()),
                                                 PortName = coinSolvePort.Text,
                                                 Settings = this.coinSolvePortSettings.Model
                                             };
                    var watchDogModel = new WatchDogLine
                                            {
                                                Model = ConverterType.GetWatchDogModel(this.watchDogModel.SelectedValue.ToString()),
                                                PortName = watchDogPort.Text,
                                                Settings = this.watchDogPortSettings.Model
                                            };
                    // Empty or non-numeric text becomes 0. The hopper check below then rejects it
                    // when a hopper model is chosen; for example, "" parses to 0 and the "nominal
                    // not set" message appears, while "5" passes.
                    int coinHopperNominal;
                    if (!Int32.TryParse(this.coinHopperNominal.Text, out coinHopperNominal))
                        coinHopperNominal = 0;

                    var coinHopperModel = new CoinHopperLine
                                              {
                                                  Model = ConverterType.GetCoinHopperModel(this.coinHopperModel.SelectedValue.ToString()),
                                                  PortName = coinHopperPort.Text,
                                                  CoinNominal = coinHopperNominal,
                                                  Settings = this.coinHopperPortSettings.Model
                                              };

                    // Parsed the same way as the hopper nominal. The value becomes the only
                    // element of CassetesNominals, so the form configures a single cassette.
                    int dispenserNominal;
                    if (!Int32.TryParse(this.dispenserNominal.Text, out dispenserNominal))
                        dispenserNominal = 0;

                    var dispenserModel = new DispenserLine
                                             {
                                                 Model = ConverterType.GetDispenserModel(this.dispenserModel.SelectedValue.ToString()),
                                                 PortName = dispenserPort.Text,
                                                 CassetesNominals = new[] { dispenserNominal },
                                                 Settings = this.dispenserPortSettings.Model
                                             };

                    var cashlessModel = new CashlessLine()
                                            {
                                                Model = ConverterType.GetCashlessModel(this.cashlessModel.SelectedValue.ToString()),
                                                PortName = cashlessPort.Text,
                                                Login = cashlessLogin.Text,
                                                Password = cashlessPassword.Password,
                                                Settings = cashlessPortSettings.Model
                                            };


                    // First stage: each device whose model is not None needs a port name, and only
                    // the first problem found is reported before returning. The order of these
                    // checks decides which message the operator sees when several fields are
                    // missing.
                    if (validatorModel.Model != BillAcceptorModel.None &&
                        string.IsNullOrEmpty(validatorPort.Text))
                    {
                        MessageBox.Show("Не задан порт купюропремника", "Ошибка", MessageBoxButton.OK,
                                               MessageBoxImage.Hand);
                        return;
                    }
                    // WindowsPrinter is exempt from the port requirement, matching the fixed port
                    // string assigned above.
                    if (printerLine.Model != PrinterModel.None && printerLine.Model != PrinterModel.WindowsPrinter &&
                        string.IsNullOrEmpty(printerPort.Text))
                    {
                        MessageBox.Show("Не задан порт принтера", "Ошибка", MessageBoxButton.OK,
                                        MessageBoxImage.Hand);
                        return;
                    }
                    if (coinSolveModel.Model != CoinAcceptorModel.None &&
                        string.IsNullOrEmpty(coinSolvePort.Text))
                    {
                        MessageBox.Show("Не задан порт монетоприемника", "Ошибка", MessageBoxButton.OK,
                                        MessageBoxImage.Hand);
                        return;
                    }
                    if (watchDogModel.Model != WatchDogModel.None &&
                        string.IsNullOrEmpty(watchDogPort.Text))
                    {
                        MessageBox.Show("Не задан порт сторожевого таймера", "Ошибка", MessageBoxButton.OK,
                                        MessageBoxImage.Hand);
                        return;
                    }
                    if (coinHopperModel.Model != CoinHopperModel.None &&
                        string.IsNullOrEmpty(coinHopperPort.Text))
                    {
                        MessageBox.Show("Не задан порт хоппера", "Ошибка", MessageBoxButton.OK,
                                        MessageBoxImage.Hand);
                        return;
                    }
                    // Rejects a failed parse (0) as well as negative values. The nominal must be
                    // at least 1 once a hopper model is selected.
                    if (coinHopperModel.Model != CoinHopperModel.None && coinHopperModel.CoinNominal < 1)
                    {
                        MessageBox.Show("Не указан номинал монет хоппера", "Ошибка", MessageBoxButton.OK,
                                        MessageBoxImage.Hand);
                        return;
                    }
                    // Dispenser checks run only for a real model: first the port, then every
                    // cassette nominal.
                    if (dispenserModel.Model != BillDispenserModel.None)
                    {
                        if (string.IsNullOrEmpty(dispenserPort.Text))
                        {
                            MessageBox.Show("Не задан порт диспенсера", "Ошибка", MessageBoxButton.OK,
                                           MessageBoxImage.Hand);
                            return;
                        }
                        // Each cassette nominal must be positive. With the single-element array
                        // built above, this rejects only the 0 left by a failed parse, or a
                        // negative entry.
                        foreach (var val in dispenserModel.CassetesNominals)
                        {
                            if (val <= 0)
                            {
                                MessageBox.Show("Не указан номинал купюр кассеты диспенсера", "Ошибка",
                                                MessageBoxButton.OK, MessageBoxImage.Hand);
                                return;
                            }
                        }
                    }
                    if (cashlessModel.Model != CashlessDeviceModel.None)
                    {
                        if (string.IsNullOrEmpty(cashlessPort.Text))
                        {
                            MessageBox.Show("Не задан порт безнала", "Ошибка", MessageBoxButton.OK,
                                           MessageBoxImage.Hand);
                            return;
                        }
                        // Login must be 1 to 31 characters. A 32-character login is rejected here,
                        // and the password rule below is the same.
                        if (string.IsNullOrEmpty(cashlessLogin.Text) || cashlessLogin.Text.Length > 31)
                        {
                            MessageBox.Show("Некорректный логин безнала", "Ошибка",
                                            MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }
                        if (string.IsNullOrEmpty(cashlessPassword.Password) || cashlessPassword.Password.Length > 31)
                        {
                            MessageBox.Show("Некорректный пароль безнала", "Ошибка",
                                            MessageBoxButton.OK, MessageBoxImage.Hand);
                            return;
                        }
                    }

                    // Second stage: each line is added to a new HardwareSettings, then the
                    // matching port-settings control is checked, but only when the settings object
                    // ended up holding that device. Any DeviceBindExeption raised inside this
                    // block skips the save and lands in the catch below.
                    var selectedNodes = new HardwareSettings();
                    try
                    {
                        selectedNodes.AddDeviceLine(validatorModel);

                        if (selectedNodes.Validator != null && !validatorPortSettings.ModelIsValid)
                            throw new DeviceBindExeption("Настройки порта купюроприемника не корректны");

                        selectedNodes.AddDeviceLine(printerLine);

                        // As with the port name, a WindowsPrinter is not required to have valid
                        // serial port settings.
                        if (selectedNodes.Printer != null && !this.printerPortSettings.ModelIsValid && selectedNodes.Printer.Model != PrinterModel.WindowsPrinter)
                            throw new DeviceBindExeption("Настройки порта принтера не корректны");

                        selectedNodes.AddDeviceLine(coinSolveModel);

                        if (selectedNodes.CoinSolve != null && !this.coinSolvePortSettings.ModelIsValid)
                            throw new DeviceBindExeption("Настройки порта монетоприемника не корректны");

                        selectedNodes.AddDeviceLine(watchDogModel);

                        if (selectedNodes.WatchDog != null && !this.watchDogPortSettings.ModelIsValid)
                            throw new DeviceBindExeption("Настройки порта сторожевого таймера не корректны");

                        selectedNodes.AddDeviceLine(coinHopperModel);

                        if (selectedNodes.CoinHopper != null && !coinHopperPortSettings.ModelIsValid)
                            throw new DeviceBindExeption("Настройки порта хоппера не корректны");

                        selectedNodes.AddDeviceLine(dispenserModel);

                        if (selectedNodes.Dispenser != null && !this.dispenserPortSettings.ModelIsValid)
                            throw new DeviceBindExeption("Настройки порта диспенсера не корректны");

                        selectedNodes.AddDeviceLine(cashlessModel);

                        if (selectedNodes.Cashless != null && !this.cashlessPortSettings.ModelIsValid)
                            throw new DeviceBindExeption("Настройки порта безнала не корректны");

                        // The new object replaces the shared Serializer instance before Serialize
                        // writes it. Setting DialogResult is only allowed on a window opened with
                        // ShowDialog, and it already closes the window; the caller then sees true.
                        Serializer<HardwareSettings>.Instance = selectedNodes;
                        Serializer<HardwareSettings>.Serialize();
                        this.DialogResult = true;
                        Close();

                    }
                    catch (DeviceBindExeption ex)
                    {
                        // Only DeviceBindExeption is caught. The operator sees its message and the
                        // window stays open with the form intact.
                        MessageBox.Show(ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }

                    break;
                case WizardBottomButtonType.Exit:
                    // Closing here leaves DialogResult unset, so a caller using ShowDialog gets
                    // false and no settings are saved.
                    if (MessageBox.Show("Вы действительно хотите завершить процесс авторизации терминала и выйти?",
                                        "Внимание", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        this.Close();
                    }
                    break;
            }
        }
        /// <summary>
        /// Adds every serial port name the system reports to all seven port combos, so each device
        /// offers the same list. Items are appended, which is why Button_Click_1 calls ClearItems
        /// first; with no ports present, the combos stay empty.
        /// </summary>
        private void LoadPortsArray()
        {
            var arr = SerialPort.GetPortNames();
            if (arr != null)
            {
                foreach (var item in arr)
                {
                    validatorPort.Items.Add(item);
                    printerPort.Items.Add(item);
                    watchDogPort.Items.Add(item);
                    coinSolvePort.Items.Add(item);
                    coinHopperPort.Items.Add(item);
                    dispenserPort.Items.Add(item);
                    cashlessPort.Items.Add(item);
                }
            }


        }

        /// <summary>
        /// Each model combo gets a preselected localized "none" entry, then one entry per enum
        /// member name except NO_DEVICE. The loops cast the helper's values to string, and those
        /// names are what ConverterType and the Set*Model methods match against. The IsSelected
        /// assignments raise SelectionChanged, which is ignored because _constructorIsLoaded is
        /// false.
        /// </summary>
        private void LoadDevices()
        {
            validatorModel.Items.Add(new ComboBoxItem { Content = "Нет", IsSelected = true });
            foreach (string item in EnumHelper.GetValues(typeof(BillAcceptorModel)))
            {
                if (item != NO_DEVICE)
                    validatorModel.Items.Add(new ComboBoxItem { Content = item });
            }

            printerModel.Items.Add(new ComboBoxItem { Content = "Нет", IsSelected = true });
            foreach (string item in EnumHelper.GetValues(typeof(PrinterModel)))
            {
                if (item != NO_DEVICE)
                    printerModel.Items.Add(new ComboBoxItem { Content = item });
            }

            coinSolveModel.Items.Add(new ComboBoxItem { Content = "Нет", IsSelected = true });
            foreach (string item in EnumHelper.GetValues(typeof(CoinAcceptorModel)))
            {
                if (item != NO_DEVICE)
                    coinSolveModel.Items.Add(new ComboBoxItem { Content = item });
            }

            watchDogModel.Items.Add(new ComboBoxItem { Content = "Нет", IsSelected = true });
            foreach (string item in EnumHelper.GetValues(typeof(WatchDogModel)))
            {
                if (item != NO_DEVICE)
                    watchDogModel.Items.Add(new ComboBoxItem { Content = item });
            }

            coinHopperModel.Items.Add(new ComboBoxItem { Content = "Нет", IsSelected = true });
            foreach (string item in EnumHelper.GetValues(typeof(CoinHopperModel)))
            {
                if (item != NO_DEVICE)
                    coinHopperModel.Items.Add(new ComboBoxItem { Content = item });
            }

            dispenserModel.Items.Add(new ComboBoxItem { Content = "Нет", IsSelected = true });
            foreach (string item in EnumHelper.GetValues(typeof(BillDispenserModel)))
            {
                if (item != NO_DEVICE)
                    dispenserModel.Items.Add(new ComboBoxItem { Content = item });
            }

            cashlessModel.Items.Add(new ComboBoxItem { Content = "Нет", IsSelected = true });
            foreach (string item in EnumHelper.GetValues(typeof(CashlessDeviceModel)))
            {
                if (item != NO_DEVICE)
                    cashlessModel.Items.Add(new ComboBoxItem { Content = item });
            }
        }

        /// <summary>
        /// Nominals are stored as strings so FindHardware can select a detected value by its
        /// ToString text; for example, a detected coin nominal 5 selects "5". Apply parses the
        /// chosen text back to an int.
        /// </summary>
        private void LoadMoneyNominals()
        {
            var coinValues = new[] { 1, 2, 5, 10 };
            foreach (var item in coinValues)
            {
                coinHopperNominal.Items.Add(item.ToString());
            }

            var billValues = new[] { 10, 50, 100, 200, 500, 1000, 2000, 5000 };
            foreach (var item in billValues)
            {
                dispenserNominal.Items.Add(item.ToString());
            }
        }

        /// <summary>
        /// Empties all sixteen combos (seven port, seven model and two nominal lists) so the Load*
        /// methods can refill them without duplicating entries.
        /// </summary>
        private void ClearItems()
        {
            validatorPort.Items.Clear();
            printerPort.Items.Clear();
            watchDogPort.Items.Clear();
            coinSolvePort.Items.Clear();
            coinHopperPort.Items.Clear();
            dispenserPort.Items.Clear();
            cashlessPort.Items.Clear();
            coinHopperNominal.Items.Clear();
            dispenserNominal.Items.Clear();
            validatorModel.Items.Clear();
            printerModel.Items.Clear();
            coinSolveModel.Items.Clear();
            watchDogModel.Items.Clear();
            coinHopperModel.Items.Clear();
            dispenserModel.Items.Clear();
            cashlessModel.Items.Clear();
        }

        /// <summary>
        /// Selects the first item whose content text equals the enum name. If nothing matches, the
        /// current selection stays as it is. Exceptions, such as a non-ComboBoxItem entry failing
        /// the cast, are logged and swallowed so detection results for the other devices still
        /// apply.
        /// </summary>
        private void SetValidatorModel(BillAcceptorModel vModel)
        {
            try
            {
                string vModelStr = vModel.ToString();
                foreach (ComboBoxItem item in validatorModel.Items)
                {
                    // Relies on LoadDevices having used the enum names as item contents. A name
                    // missing from the list simply selects nothing.
                    if (item.Content.ToString() == vModelStr)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.App);
            }
        }

        /// <summary>
        /// Same matching as SetValidatorModel, for the printer list. Failures are logged under the
        /// hardware category.
        /// </summary>
        private void SetPrinterModel(PrinterModel pModel)
        {
            try
            {
                string pModelStr = pModel.ToString();
                foreach (ComboBoxItem item in printerModel.Items)
                {
                    if (item.Content.ToString() == pModelStr)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.HardApp);
            }
        }

        /// <summary>
        /// Same matching as SetValidatorModel, for the coin acceptor list.
        /// </summary>
        private void SetCoinSolveModel(CoinAcceptorModel cModel)
        {
            try
            {
                string cModelStr = cModel.ToString();
                foreach (ComboBoxItem item in coinSolveModel.Items)
                {
                    if (item.Content.ToString() == cModelStr)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.HardApp);
            }
        }

        /// <summary>
        /// Same matching as SetValidatorModel, for the watchdog list.
        /// </summary>
        private void SetWatchDogModel(WatchDogModel wModel)
        {
            try
            {
                string wModelStr = wModel.ToString();
                foreach (ComboBoxItem item in watchDogModel.Items)
                {
                    if (item.Content.ToString() == wModelStr)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.HardApp);
            }
        }

        /// <summary>
        /// Same matching as SetValidatorModel, for the coin hopper list.
        /// </summary>
        private void SetCoinHopperModel(CoinHopperModel chModel)
        {
            try
            {
                string chModelStr = chModel.ToString();
                foreach (ComboBoxItem item in coinHopperModel.Items)
                {
                    if (item.Content.ToString() == chModelStr)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.HardApp);
            }
        }

        /// <summary>
        /// Same matching as SetValidatorModel, for the dispenser list.
        /// </summary>
        private void SetDispenserModel(BillDispenserModel dpModel)
        {
            try
            {
                string dpModelStr = dpModel.ToString();
                foreach (ComboBoxItem item in dispenserModel.Items)
                {
                    if (item.Content.ToString() == dpModelStr)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.HardApp);
            }
        }

        /// <summary>
        /// Same matching as SetValidatorModel, for the cashless list.
        /// </summary>
        private void SetCashlessModel(CashlessDeviceModel clModel)
        {
            try
            {
                string clModelStr = clModel.ToString();
                foreach (ComboBoxItem item in cashlessModel.Items)
                {
                    if (item.Content.ToString() == clModelStr)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.HardApp);
            }
        }

        #region EventsHandlers

        /// <summary>
        /// Choosing None disables the port controls and clears the port text, so Apply will not
        /// demand a port. Any other model enables them and replaces the port settings with that
        /// model's defaults, discarding earlier edits to them.
        /// </summary>
        private void validatorModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_constructorIsLoaded)
                return;
            // Reads the newly selected item from AddedItems. Every item in this combo is a
            // ComboBoxItem, as added by LoadDevices.
            var selectedModel = ConverterType.GetValidatorModel(((ComboBoxItem)e.AddedItems[0]).Content.ToString());
            if (selectedModel == BillAcceptorModel.None)
            {
                validatorPort.IsEnabled = false;
                validatorPortSettings.IsEnabled = false;
                validatorPort.Text = string.Empty;
            }
            else
            {
                validatorPort.IsEnabled = true;
                validatorPortSettings.IsEnabled = true;
                validatorPortSettings.Model = DefaultSettings.GetBillAcceptorPortSettings(selectedModel);
            }
        }

        /// <summary>
        /// WindowsPrinter is handled like None because it has no serial port. Both disable and
        /// clear the port, and only serial models load default port settings.
        /// </summary>
        private void printerModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_constructorIsLoaded)
                return;
            var selectedModel = ConverterType.GetPrinterModel(((ComboBoxItem)e.AddedItems[0]).Content.ToString());
            if (selectedModel == PrinterModel.None || selectedModel == PrinterModel.WindowsPrinter)
            {
                printerPort.IsEnabled = false;
                printerPortSettings.IsEnabled = false;
                printerPort.Text = string.Empty;
            }
            else
            {
                printerPort.IsEnabled = true;
                printerPortSettings.IsEnabled = true;
                printerPortSettings.Model = DefaultSettings.GetPrinterPortSettings(selectedModel);
            }
        }

        /// <summary>
        /// Same enable and default pattern as the validator handler, for the coin acceptor.
        /// </summary>
        private void coinSolveModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_constructorIsLoaded)
                return;
            var selectedModel = ConverterType.GetCoinSolveModel(((ComboBoxItem)e.AddedItems[0]).Content.ToString());
            if (selectedModel == CoinAcceptorModel.None)
            {
                coinSolvePort.IsEnabled = false;
                coinSolvePortSettings.IsEnabled = false;
                coinSolvePort.Text = string.Empty;
            }
            else
            {
                coinSolvePort.IsEnabled = true;
                coinSolvePortSettings.IsEnabled = true;
                coinSolvePortSettings.Model = DefaultSettings.GetCoinSolvePortSettings(selectedModel);
            }
        }

        /// <summary>
        /// Same enable and default pattern as the validator handler, for the watchdog.
        /// </summary>
        private void watchDogModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_constructorIsLoaded)
                return;
            var selectedModel = ConverterType.GetWatchDogModel(((ComboBoxItem)e.AddedItems[0]).Content.ToString());
            if (selectedModel == WatchDogModel.None)
            {
                watchDogPort.IsEnabled = false;
                watchDogPortSettings.IsEnabled = false;
                watchDogPort.Text = string.Empty;
            }
            else
            {
                watchDogPort.IsEnabled = true;
                watchDogPortSettings.IsEnabled = true;
                watchDogPortSettings.Model = DefaultSettings.GetWatchDogPortSettings(selectedModel);
            }
        }

        /// <summary>
        /// The coin nominal is tied to the model as well: disabled and cleared for None, so the
        /// nominal check in Apply is skipped, and enabled for a real model.
        /// </summary>
        private void coinHopperModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_constructorIsLoaded)
                return;
            var selectedModel = ConverterType.GetCoinHopperModel(((ComboBoxItem)e.AddedItems[0]).Content.ToString());
            if (selectedModel == CoinHopperModel.None)
            {
                coinHopperPort.IsEnabled = false;
                coinHopperPortSettings.IsEnabled = false;
                coinHopperNominal.IsEnabled = false;
                coinHopperPort.Text = string.Empty;
                coinHopperNominal.Text = string.Empty;
            }
            else
            {
                coinHopperPort.IsEnabled = true;
                coinHopperNominal.IsEnabled = true;
                coinHopperPortSettings.IsEnabled = true;
                coinHopperPortSettings.Model = DefaultSettings.GetCoinHopperPortSettings(selectedModel);
            }
        }

        /// <summary>
        /// Like the hopper handler, this also toggles and clears the cassette nominal along with
        /// the port.
        /// </summary>
        private void dispenserModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_constructorIsLoaded)
                return;
            var selectedModel = ConverterType.GetDispenserModel(((ComboBoxItem)e.AddedItems[0]).Content.ToString());
            if (selectedModel == BillDispenserModel.None)
            {
                dispenserPort.IsEnabled = false;
                dispenserPortSettings.IsEnabled = false;
                dispenserNominal.IsEnabled = false;
                dispenserPort.Text = string.Empty;
                dispenserNominal.Text = string.Empty;
            }
            else
            {
                dispenserPort.IsEnabled = true;
                dispenserNominal.IsEnabled = true;
                dispenserPortSettings.IsEnabled = true;
                dispenserPortSettings.Model = DefaultSettings.GetDispenserPortSettings(selectedModel);
            }
        }

        /// <summary>
        /// Login and password are enabled or disabled with the model. For None only the port text
        /// is cleared; the login and password keep whatever they held.
        /// </summary>
        private void cashlessModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_constructorIsLoaded)
                return;
            var selectedModel = ConverterType.GetCashlessModel(((ComboBoxItem)e.AddedItems[0]).Content.ToString());
            if (selectedModel == CashlessDeviceModel.None)
            {
                cashlessPort.IsEnabled = false;
                cashlessPortSettings.IsEnabled = false;
                cashlessLogin.IsEnabled = false;
                cashlessPassword.IsEnabled = false;
                cashlessPort.Text = string.Empty;
            }
            else
            {
                cashlessPort.IsEnabled = true;
                cashlessLogin.IsEnabled = true;
                cashlessPassword.IsEnabled = true;
                cashlessPortSettings.IsEnabled = true;
                cashlessPortSettings.Model = DefaultSettings.GetCashlessPortSettings(selectedModel);
            }
        }

        #endregion

        /// <summary>
        /// Detection must start before ShowDialog, because ShowDialog blocks this handler until
        /// FindHardware's callback closes the wait window. Only then is the device grid enabled.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Delegate BeginInvoke runs FindHardware on a thread-pool thread, so the UI thread is
            // free to run the wait dialog.
            new Action(FindHardware).BeginInvoke(null, null);

            WaitWindow = new WaitWindow();
            WaitWindow.ShowDialog();
            hardwareGrid.IsEnabled = true;
        }

        /// <summary>
        /// Runs off the UI thread. It queries the connected hardware, pads short runs so the wait
        /// dialog stays visible, then queues all control updates to the Dispatcher. For each
        /// detected device, the callback selects the model first and then applies the port and
        /// detected settings, so the detected settings override any defaults the selection handler
        /// may load.
        /// </summary>
        private void FindHardware()
        {
            var startTime = DateTime.Now;
            var hardware = FindHardwareWrapper.Find();
            var endTime = DateTime.Now;
            // A run shorter than 3 seconds sleeps a further full 3 seconds, not just the
            // remainder. For example, a 1-second detection takes about 4 seconds in total, while a
            // 5-second one is not delayed.
            if (endTime.Subtract(startTime) < TimeSpan.FromSeconds(3))
                Thread.Sleep(TimeSpan.FromSeconds(3));

            // Controls may only be touched on the UI thread, so every update goes through the
            // window's Dispatcher. BeginInvoke returns immediately, letting the flag below be set
            // before this block runs.
            Dispatcher.BeginInvoke((ThreadStart) delegate
            {
                // Devices that are missing or detected as None keep their current selection, which
                // after loading is the "none" entry.
                if (hardware.Validator != null && hardware.Validator.Model != BillAcceptorModel.None)
                {
                    SetValidatorModel(hardware.Validator.Model);
                    // Port and settings are applied after SetValidatorModel, so a handler firing
                    // on the model change cannot overwrite the detected settings with defaults.
                    validatorPort.SelectedValue = hardware.Validator.PortName;
                    validatorPortSettings.Model = hardware.Validator.Settings;
                }

                if (hardware.Printer != null && hardware.Printer.Model != PrinterModel.None)
                {
                    SetPrinterModel(hardware.Printer.Model);
                    printerPort.SelectedValue = hardware.Printer.PortName;
                    printerPortSettings.Model = hardware.Printer.Settings;
                }

                if (hardware.CoinSolve != null && hardware.CoinSolve.Model != CoinAcceptorModel.None)
                {
                    SetCoinSolveModel(hardware.CoinSolve.Model);
                    coinSolvePort.SelectedValue = hardware.CoinSolve.PortName;
                    coinSolvePortSettings.Model = hardware.CoinSolve.Settings;
                }

                if (hardware.WatchDog != null && hardware.WatchDog.Model != WatchDogModel.None)
                {
                    SetWatchDogModel(hardware.WatchDog.Model);
                    watchDogPort.SelectedValue = hardware.WatchDog.PortName;
                    watchDogPortSettings.Model = hardware.WatchDog.Settings;
                }

                if (hardware.CoinHopper != null && hardware.CoinHopper.Model != CoinHopperModel.None)
                {
                    SetCoinHopperModel(hardware.CoinHopper.Model);
                    coinHopperPort.SelectedValue = hardware.CoinHopper.PortName;
                    // Selects the nominal text matching the detected integer. The value must
                    // appear in the list from LoadMoneyNominals to be shown.
                    coinHopperNominal.SelectedValue = hardware.CoinHopper.CoinNominal.ToString();
                    coinHopperPortSettings.Model = hardware.CoinHopper.Settings;
                }

                if (hardware.Dispenser != null && hardware.Dispenser.Model != BillDispenserModel.None)
                {
                    SetDispenserModel(hardware.Dispenser.Model);
                    dispenserPort.SelectedValue = hardware.Dispenser.PortName;
                    // Only the first cassette's nominal is shown, matching the single-cassette
                    // form used by Apply.
                    dispenserNominal.SelectedValue = hardware.Dispenser.CassetesNominals[0].ToString();
                    dispenserPortSettings.Model = hardware.Dispenser.Settings;
                }

                if (hardware.Cashless != null && hardware.Cashless.Model != CashlessDeviceModel.None)
                {
                    SetCashlessModel(hardware.Cashless.Model);
                    cashlessPort.SelectedValue = hardware.Cashless.PortName;
                    // Credentials are copied into the form so that Apply saves them again
                    // unchanged unless edited.
                    cashlessLogin.Text = hardware.Cashless.Login;
                    cashlessPassword.Password = hardware.Cashless.Password;
                    cashlessPortSettings.Model = hardware.Cashless.Settings;
                }

                // Closing the wait dialog returns control to Window_Loaded or Button_Click_1 after
                // their ShowDialog call.
                WaitWindow.Close();
            });

            // From here on, user selection changes toggle controls and load default port settings.
            _constructorIsLoaded = true;
        }

        /// <summary>
        /// Reruns the whole population and detection sequence. The flag is cleared first so the
        /// handlers ignore the IsSelected assignments in LoadDevices. ClearItems must precede the
        /// Load* calls because they append, and detection then runs with the wait dialog exactly as
        /// in Window_Loaded.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            _constructorIsLoaded = false;
            ClearItems();
            LoadPortsArray();
            LoadDevices();
            LoadMoneyNominals();

            new Action(FindHardware).BeginInvoke(null, null);

            WaitWindow = new WaitWindow();
            WaitWindow.ShowDialog();
            hardwareGrid.IsEnabled = true;
        }
    }
}
