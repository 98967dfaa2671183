/*
 * Serves as the configurator's main menu. Each button opens a dialog for one group of settings,
 * and most handlers first load that group through Serializer<T>, falling back to built-in defaults
 * when the file is missing. On load the window reads the hardware settings to learn the printer
 * model. That model decides which printer-related buttons are enabled and which printer settings
 * type and dialog are used. One button closes the menu and starts an executable from the current
 * directory.
 */
namespace Configurator
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;

    using Core.Checks.Settings;
    using Core.Settings.Common;
    using Core.Settings.Common.Fiscal;
    using Core.Settings.Common.InterfaceTheme;
    using Core.Settings.Common.Monitor;
    using Core.Settings.Custom.Hardware;
    using Core.Store;

    using global::Configurator.Settings;
    using global::Configurator.Settings.Printer;
    using global::Configurator.Settings.User;

    using ui.Shared.Helpers;

    using hardware.Common.Enums;
    using hardware.Common.Printers.Settings;
    using hardware.Common.Printers.Settings.Concrete;

    /// <summary>
    /// Логика взаимодействия для CommonSettingsWindow.xaml
    /// </summary>
    public partial class CommonSettingsWindow : Window
    {
        #region Свойства

        /// <summary>
        /// Printer settings handed to the model-specific dialog; null until LoadPrinterSettings
        /// runs with a known model, then reloaded on each printer button click.
        /// </summary>
        private PrinterSettings PrinterSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Set to None in the constructor and changed only by LoadPrinterModel, so it stays None if
        /// the hardware settings are missing, invalid or fail to load.
        /// </summary>
        private PrinterModel PrinterModel
        {
            get;
            set;
        }

        #endregion

        public CommonSettingsWindow()
        {
            InitializeComponent();

            this.PrinterModel = PrinterModel.None;
            // Button icons are loaded by file name through BitmapLoader.
            zennetroImage.Source = BitmapLoader.GetImage("ZenneTro.png");
            exitImage.Source = BitmapLoader.GetImage("Exit.png");
            printSettingsImage.Source = BitmapLoader.GetImage("PrintSettings.png");
            receiptSettingsImage.Source = BitmapLoader.GetImage("ReceiptSettings.png");
            fiscalSettingsImage.Source = BitmapLoader.GetImage("Register.png");
            validatorSettingsImage.Source = BitmapLoader.GetImage("Money.png");
            listSettingsImage.Source = BitmapLoader.GetImage("ListSettings.png");
            userSettingsImage.Source = BitmapLoader.GetImage("Users.png");
            monitorImage.Source = BitmapLoader.GetImage("Monitor.png");
            interfaceThemeImage.Source = BitmapLoader.GetImage("Interface.png");
            SMSImage.Source = BitmapLoader.GetImage("SMSSettings.png");
            WatchDogImage.Source = BitmapLoader.GetImage("WatchDogSettings.png");
            OtherImage.Source = BitmapLoader.GetImage("OtherSettings.png");
        }

        #region События

        #region Обработчики событий

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Вы действительно хотите выйти?", "Подвтердите действие", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Loads the printer settings for the current model, then picks the dialog by the concrete
        /// settings type. The checks are separate ifs, so a type matching more than one check gets
        /// the last matching dialog. An unmatched type or null settings opens nothing.
        /// </summary>
        private void PrinterSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            this.LoadPrinterSettings();
            if (this.PrinterSettings != null)
            {
                Window window = null;
                if (this.PrinterSettings is CustomVkp80Settings)
                {
                    window = new CustomVKP80Settings(this.PrinterSettings);
                }
                if (this.PrinterSettings is CitizenCTSSettings)
                {
                    window = new CitizenCTS200Settings(this.PrinterSettings);
                }
                if (this.PrinterSettings is CitizenPPUSettings)
                {
                    window = new CitizenPPU700Settings(this.PrinterSettings);
                }
                if (this.PrinterSettings is EpsonPrinterSettings)
                {
                    window = new EpsonBAT500Settings(this.PrinterSettings);
                }
                if (this.PrinterSettings is StarSettings)
                {
                    window = new StarTUP700Settings(this.PrinterSettings);
                }
                if (this.PrinterSettings is Av268PrinterSettings)
                {
                    window = new AV268Settings(this.PrinterSettings);
                }
                if (this.PrinterSettings is CustomTG2480Settings)
                {
                    window = new TG2480Settings(this.PrinterSettings);
                }
                if (this.PrinterSettings is WindowsPrinterSettings)
                {
                    window = new WinPrinterSettings(this.PrinterSettings);
                }

                if (window != null)
                {
                    window.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Called from Window_Loaded. With valid hardware settings and a model other than None, the
        /// printer and receipt buttons are enabled. A Windows printer disables them again, while
        /// any other model also enables the fiscal button. In every other case, including a
        /// swallowed exception, the buttons keep their XAML state and PrinterModel stays None.
        /// </summary>
        private void LoadPrinterModel()
        {
            try
            {
                // Instance is read only after Deserialize() has been called; every loader in this
                // class follows that order.
                Serializer<HardwareSettings>.Deserialize();
                HardwareSettings hardwareSettings = Serializer<HardwareSettings>.Instance;
                if (hardwareSettings .IsValid &&
                    hardwareSettings.Printer != null &&
                    hardwareSettings.Printer.Model != PrinterModel.None)
                {
                    this.PrinterSettingsButton.IsEnabled = true;
                    this.ReceiptSettingsButton.IsEnabled = true;
                    if (hardwareSettings.Printer.Model == PrinterModel.WindowsPrinter)
                    {
                        this.PrinterSettingsButton.IsEnabled = false;
                        this.ReceiptSettingsButton.IsEnabled = false;
                    }
                    else
                    {
                        this.FiscalSettingsButton.IsEnabled = true;
                    }
                    this.PrinterModel = hardwareSettings.Printer.Model;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing while the model is None. Otherwise the stored settings are kept only if
        /// their runtime type equals the type of the model's default settings, so settings saved
        /// for one printer type are replaced by the defaults when a different model is configured.
        /// A read failure falls back the same way.
        /// </summary>
        private void LoadPrinterSettings()
        {
            if (this.PrinterModel != PrinterModel.None)
            {
                try
                {
                    Serializer<PrinterSettings>.Deserialize();
                    this.PrinterSettings = Serializer<PrinterSettings>.Instance;
                    if (this.PrinterSettings.GetType() != DefaultPrinterSettings.GetDefaultPrinterSettings(this.PrinterModel).GetType())
                    {
                        // Thrown only to reach the catch below, so a type mismatch and a read
                        // failure share one fallback.
                        throw new Exception();
                    }
                }
                catch
                {
                    this.PrinterSettings = DefaultPrinterSettings.GetDefaultPrinterSettings(this.PrinterModel);
                }
            }
        }

        /// <summary>
        /// Starts ZenneTro.exe from Environment.CurrentDirectory, so the result depends on the
        /// working directory. Any failure is caught here, including the exception thrown when Start
        /// returns false, so the caller gets no sign of it.
        /// </summary>
        internal void LaunchZenneTro()
        {
            try
            {
                Process process = new Process()
                {
                    StartInfo = new ProcessStartInfo()
                    {
                        FileName = Path.Combine(Environment.CurrentDirectory, "ZenneTro.exe")
                    }
                };
                if (!process.Start())
                {
                    throw new Exception("ZenneTro.exe не запустился");
                }
            }
            catch (Exception)
            {
            }
        }

        private void ReceiptSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // Receipt settings are loaded by ReceiptSettingsProvider instead of by Serializer<T>
            // here.
            ReceiptSettingsWindow receiptSettingsWindow = new ReceiptSettingsWindow(ReceiptSettingsProvider.LoadSettings());
            receiptSettingsWindow.ShowDialog();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.LoadPrinterModel();
        }

        /// <summary>
        /// Starts from settings with mode None and replaces them with the stored ones. Only a
        /// missing file falls back to this default; other read errors propagate out of the handler.
        /// </summary>
        private void FiscalSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            FiscalServerSettings fiscalServerSettings = new FiscalServerSettings()
            {
                Mode = FiscalServerMode.None
            };
            try
            {
                Serializer<FiscalServerSettings>.Deserialize();
                fiscalServerSettings = Serializer<FiscalServerSettings>.Instance;
            }
            catch (FileNotFoundException)
            {
            }

            FiscalServerSettingsWindow fiscalServerSettingsWindow = new FiscalServerSettingsWindow(fiscalServerSettings);
            fiscalServerSettingsWindow.ShowDialog();
        }

        private void ValidatorSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // The validator, list and user dialogs get no settings object from this window.
            NominalSettingsWindow window = new NominalSettingsWindow();
            window.ShowDialog();
        }

        private void ListSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            ListSettingsWindow listSettingsWindow = new ListSettingsWindow();
            listSettingsWindow.ShowDialog();
        }

        /// <summary>
        /// After Yes, the window closes whether or not the launch succeeded, since LaunchZenneTro
        /// reports no failure.
        /// </summary>
        private void ZennetroRunButton_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Вы действительно хотите закрыть Configurator и запустить ZenneTro?", "Подвтердите действие", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                this.LaunchZenneTro();
                this.Close();
            }
        }

        private void UsersSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            Login loginWindow = new Login();
            loginWindow.ShowDialog();
        }

        private void MonitorButton_Click(object sender, RoutedEventArgs e)
        {
            // Default used when no file exists: monitor always on, with a 9:00 to 21:00 window
            // preset.
            MonitorWorkSettings monitorSettings = new MonitorWorkSettings()
            {
                WorkMode = MonitorWorkMode.AlwaysOn,
                UpHours = 9,
                UpMinutes = 0,
                ToHours = 21,
                ToMinutes = 0
            };
            try
            {
                Serializer<MonitorWorkSettings>.Deserialize();
                monitorSettings = Serializer<MonitorWorkSettings>.Instance;
            }
            catch (FileNotFoundException)
            {
            }
            MonitorSettingsWindow monitorSettingsWindow = new MonitorSettingsWindow(monitorSettings);
            monitorSettingsWindow.ShowDialog();
        }

        private void OtherSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // Falls back to the parameterless constructor's values when no file is found, as the
            // watchdog handler below does.
            OtherSettings otherSettings = new OtherSettings();
            try
            {
                Serializer<OtherSettings>.Deserialize();
                otherSettings = Serializer<OtherSettings>.Instance;
            }
            catch (FileNotFoundException)
            {
            }
            OtherSettingsWindow otherSettingsWindow = new OtherSettingsWindow(otherSettings);
            otherSettingsWindow.ShowDialog();
        }

        private void WatchDogSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            WatchDogSettings watchDogSettings = new WatchDogSettings();
            try
            {
                Serializer<WatchDogSettings>.Deserialize();
                watchDogSettings = Serializer<WatchDogSettings>.Instance;
            }
            catch (FileNotFoundException)
            {
            }
            WatchDogSettingsWindow watchDogSettingsWindow = new WatchDogSettingsWindow(watchDogSettings);
            watchDogSettingsWindow.ShowDialog();
        }

        private void SMSSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // The default starts with an empty phone list, so the dialog gets a list instead of
            // null when no file exists.
            SMSSettings sMSSettings = new SMSSettings()
            {
                PhoneNumbers = new List<string>()
            };
            try
            {
                Serializer<SMSSettings>.Deserialize();
                sMSSettings = Serializer<SMSSettings>.Instance;
            }
            catch (FileNotFoundException)
            {
            }
            SMSSettingsWindow sMSSettingsWindow = new SMSSettingsWindow(sMSSettings);
            sMSSettingsWindow.ShowDialog();
        }

        private void InterfaceSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // Default when no file exists: theme 1, holiday theme on, both NormeVo options off.
            InterfaceThemeSettings interfaceThemeSettings = new InterfaceThemeSettings()
            {
                CurrentInterfaceTheme = 1,
                NormeVoLotteryEnable = false,
                NormeVoIsMainPage = false,
                UseHolidayTheme = true
            };

            try
            {
                Serializer<InterfaceThemeSettings>.Deserialize();
                interfaceThemeSettings = Serializer<InterfaceThemeSettings>.Instance;
            }
            catch (FileNotFoundException)
            {
            }

            InterfaceThemeSettingsWindow interfaceThemeSettingsWindow = new InterfaceThemeSettingsWindow(interfaceThemeSettings);
            interfaceThemeSettingsWindow.ShowDialog();
        }

        #endregion

        #endregion
    }
}
