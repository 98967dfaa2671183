/*
 * Runs a payment kiosk as the WPF application object. Startup loads authorization, network and
 * hardware settings, and falls back to the configurator if they fail. It then loads cached server
 * settings, replays an incomplete payment, starts the network and printer timers, hosts a
 * named-pipe service, starts Satellite and shows the full-screen page. Acceptor events feed
 * HandleMoney, which fills the shared Prepayment until HandleNewPayment stores the payments and
 * prints ordinary, register or fiscal-server receipts. Commands registered in InitCommands run
 * through CommandExecutor and CommandScheduler, while NetworkThread keeps the modem link alive.
 * Pages change only through the CurrentPageType setter.
 */
namespace ZenneTro
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;    
    using System.Threading;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using System.Windows.Threading;

    using ZenneTro.UI.Base.Abstractions;
    using ZenneTro.UI.Themes.RU.Regional;
    using ZenneTro.UI.Themes.RU.Qiwi;

    using Cashregisters;    
    using ClientServer;
    using Core.Banks;
    using Core.CustomProviders;
    using Core.CustomProviders.Model;
    using Core.Finances.Commissions;
    using Core.Finances.Dispenser;
    using Core.Finances.Encashments;    
    using Core.Finances.FiscalHistory;
    using Core.Settings.Custom;
    using Core.Settings.Custom.Authorization;
    using Core.Settings.Custom.Basic;
    using Core.Settings.Custom.Bindings;
    using Core.Settings.Custom.Hardware;
    using Core.Settings.Custom.Interface;
    using Core.Settings.Custom.Network;
    using Core.Finances.Hopper;
    using Core.Checks;
    using Core.Common;
    using Core.Control.Commands;
    using Core.Control.Statuses;
    using Core.Control.ParametrizedTasks;
    using Core.Finances.Incomplete;
    using Core.Settings.Custom.Lists;
    using Core.Statistic;
    using Core.Statistic.ValidatorEfficiency;
    using Core.Settings.Common.Fiscal;
    using Core.Settings.Common.Monitor;
    using Core.Settings.Common.InterfaceTheme;
    using Core.Settings.Common;    
    using Core.Finances.Payments;
    using Core.Cellular.DEF;
    using Core.Cellular.MNP;      

    using GUIModel.Logic;
    using GUIModel.Logic.Categories;
    using GUIModel.Model;

    using hardware.Common;
    using hardware.Common.BillAcceptors;
    using hardware.Common.Cashregisters;
    using hardware.Common.CashlessDevice;
    using hardware.Common.CoinAcceptors;
    using hardware.Common.CoinHoppers;
    using hardware.Common.Dispensers;
    using hardware.Common.Enums;
    using hardware.Common.Printers;
    using hardware.Common.Printers.Formatting;
    using hardware.Common.QRCode;
    using hardware.Common.WatchDogs;
    
    using Helpers;
    using Helpers.Checkers;
    using Helpers.Converters;
    using Helpers.Crypto;
    using Helpers.Helpers;
    using Helpers.Parsers;
    using Helpers.Tracing;

    using ui.Shared;
    using ui.Shared.Helpers;
    using ui.advert.NormeVo;
    using ui.Shared.PageInterfaces;
    using ui.Shared.Structs;
    using ui.Shared.Structs.AdminMenu;

    using Network;
    using Network.Balance;
    using Network.Repositories;
    using Network.Types;

    using WebInterface;    
    using Update;
    using Update.Model;

    using WebInterface.NetNamedPipe;

    public partial class App : Application, IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this path is built from the
        /// directory the process started in, before Launching moves the working directory to the
        /// executable's folder. UpdateAdvMethod prepares banner files here.
        /// </summary>
        private readonly string TempDirectory = Environment.CurrentDirectory + "\\temp\\";        
        /// <summary>
        /// Folder where LoadValidatorFirmwareMethod downloads the firmware archive and later
        /// deletes it. Like TempDirectory, it is fixed when the object is constructed.
        /// </summary>
        private readonly string ArchiveDirectory = Environment.CurrentDirectory + "//";  

        /// <summary>
        /// Backing field of CurrentPageType. It stays null until ShowInterface assigns the first
        /// page, which is why the setter skips teardown on the first assignment.
        /// </summary>
        private IBaseState _currentPageType = null;

        #region Правильная конструкция конструктора
        /// <summary>
        /// Runs the startup sequence. Each step relies on the ones before it, and a failure in
        /// Launching or InitCriticalObjects ends startup early.
        /// </summary>
        public App()
        {
            try
            {
                // Launching returns false only when critical files are missing. By then it has
                // already started the configurator and requested shutdown, so nothing further may
                // be initialized.
                if (!Launching())
                {
                    return;
                }

                // Must run before everything else: it creates AppDateTimes, AppFlags, Prepayment,
                // ServiceClient and the other containers that later steps and event handlers
                // dereference.
                InitAppObjects();
                if (!InitCriticalObjects())
                {
                    return;
                }

                // InitObjects needs the terminal id, login and password loaded into AuthData.
                // RunThreads tests Printer at the moment it runs. ShowInterface comes last so the
                // first page is created after every service exists.
                InitObjects();
                InitHardware();                
                RunThreads();
                HostNetNamedPipe();
                StartSatellite();
                ShowInterface();
            }
            catch (Exception err)
            {
                // An exception escaping any step is only logged, and the remaining steps of the
                // sequence are skipped.
                Logs.Trace("App.App()", err, TraceCategoryEnum.Error);
            }
        }
        #endregion

        #region Запуск и инициализация

        /// <summary>
        /// Prepares the process environment and verifies the files the client cannot run without.
        /// It returns false only when those files are missing, after starting the configurator and
        /// stopping the client. Any other exception is logged by the outer catch and startup
        /// continues with true.
        /// </summary>
        public bool Launching()
        {
            try
            {
                try
                {
                    string location = System.Reflection.Assembly.GetEntryAssembly().Location;
                    // Sets the working directory to the executable's folder so later relative
                    // paths and process launches resolve there. Example: an entry assembly at
                    // X:\a\b.exe gives X:\a.
                    Environment.CurrentDirectory = location.Substring(0, location.LastIndexOf("\\"));
                }
                catch (Exception err)
                {
                    Logs.Trace("App.Launching()", err, TraceCategoryEnum.Error);
                }

                // Paired with WindowsTweaker.ShowAll in StopZenneTro and DeleteSettings, which
                // undo this on exit.
                Helpers.System.WindowsTweaker.HideAll();
                // Both global handlers are hooked before anything else can throw. Dispatcher
                // exceptions are marked handled so the UI keeps running; domain-level ones are
                // logged and close the pipe host.
                this.DispatcherUnhandledException += this.App_DispatcherUnhandledException;
                AppDomain.CurrentDomain.UnhandledException += this.CurrentDomain_UnhandledException;
                DirectoriesAndFilesChecker.CheckAndCreateDirectories();

                Logs.Message(string.Format("Запуcк программы {0}", this.SoftwareVersion));
                Logs.Message(string.Format("Рабочая директория: {0}", Environment.CurrentDirectory));
                // WorkTime reports system uptime from Environment.TickCount, not how long the
                // client has been running.
                Logs.Message(string.Format("Время работы ОС: {0}", this.WorkTime));

                try
                {
                    // A missing critical file throws here; the handler below turns that into
                    // launching the configurator and stopping.
                    DirectoriesAndFilesChecker.CheckCriticalFiles();
                }
                catch (Exception err)
                {
                    Logs.Message("Не найдены критически важные файлы! Останавливаем клиент и запускаем конфигуратор.");
                    Logs.Trace(err, TraceCategoryEnum.Error);
                    this.LaunchConfigurator();
                    this.StopZenneTro();
                    return false;
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.Launching() Global", err, TraceCategoryEnum.Error);
            }

            return true;
        }

        /// <summary>
        /// Creates the in-memory state that every other part relies on; nothing here touches disk
        /// or devices. The backdated timestamps act as starting values. With the default 10-minute
        /// monitoring window, a LastPingTime that is never updated is already stale five minutes
        /// after launch. The one-day-old balance timestamp makes the first balance answer get
        /// logged at once.
        /// </summary>
        private void InitAppObjects()
        {
            this.AppDateTimes = new DateTimes
                {
                    LaunchTime = DateTime.Now,
                    LastPingTime = DateTime.Now.AddMinutes(-5),
                    LastAcceptedMoneyTime = DateTime.Now.AddDays(-1),
                    LastOutputBalanceInLog = DateTime.Now.AddDays(-1)
                };
            // NetworkThreadIsFirstCall lets the first NetworkThread run keep an existing
            // RebootController.ResetIsNeed request instead of clearing it.
            this.AppFlags = new Flags { NetworkThreadIsFirstCall = true };
            this.AppThreadAndTimers = new ThreadAndTimers();
            this.DisposableObjects = new List<IDisposable>();
            this.Prepayment = new Core.Finances.Payments.Model.PrepayInfo();
            this.GUIHistory = new Stack<GUIElement>();
            // Placeholder names per device type, used until a device identifies itself.
            // NetworkThread overwrites the Modem entry with whatever ModemWrapper.ItsYou reports.
            this.DeviceNames = new Dictionary<DeviceType, string>
                {
                    { DeviceType.BillAcceptor, "Empty Validator" },
                    { DeviceType.Printer, "Empty Printer" },
                    { DeviceType.CoinSolve, "Empty CoinSolve" },
                    { DeviceType.Modem, "Empty Modem" },
                    { DeviceType.CoinHopper, "Empty Hopper" },
                    { DeviceType.WatchDog, "Empty WatchDog" },
                    { DeviceType.Dispenser, "Empty Dispenser" }
                };
            this.SignalLevel = SignalLevelEnum.Undefined;
            this.SIMCardProvider = CellularProviderEnum.Undefined;
            // -1000 marks the SIM balance as unknown. NetworkThread writes the same value back
            // whenever a balance query fails.
            this.SIMCardBalance = new decimal(-1000);
            // The seed is the number of milliseconds elapsed in the current hour, from 0 to
            // 3,599,999. At minute 34, second 56, millisecond 789 it is 34*60000 + 56*1000 + 789 =
            // 2,096,789. GetPaymentTransactionId draws from this generator.
            this.Randomizer = new Random(DateTime.Now.Minute * 60 * 1000 + DateTime.Now.Second * 1000 + DateTime.Now.Millisecond);
            // Static instance that HostNetNamedPipe later hosts as the service object; it must
            // exist before handlers are attached there.
            ServiceClient = new NetNamedPipeServiceClient();
            this.AttemptCounter = new PayAttemptCounter();
        }

        /// <summary>
        /// Loads the three settings the client cannot run without: authorization, network and
        /// hardware. Each gets one retry after a 30-second pause, with the working directory
        /// re-applied first. If the retry fails or yields invalid data, the configurator is
        /// launched, the client is shut down and false is returned. If all three need their retry,
        /// startup waits 90 seconds in total.
        /// </summary>
        private bool InitCriticalObjects()
        {
            try
            {
                // IsValid false is turned into an exception, so an invalid file and an unreadable
                // one take the same retry path.
                this.AuthData = AuthSerializer.Deserialize();
                if (!this.AuthData.IsValid)
                {
                    throw new Exception("Неверные авторизационные данные");
                }
            }
            catch
            {
                try
                {
                    // повторная попытка через 30 секунд из каталога программы
                    Thread.Sleep(TimeSpan.FromSeconds(30));
                    // Re-applies the same working directory as Launching before the second read.
                    string location = System.Reflection.Assembly.GetEntryAssembly().Location;
                    Environment.CurrentDirectory = location.Substring(0, location.LastIndexOf("\\"));
                    this.AuthData = AuthSerializer.Deserialize();
                    if (!this.AuthData.IsValid)
                    {
                        throw new Exception("Неверные авторизационные данные");
                    }
                }
                catch (Exception err)
                {
                    Logs.Trace("App.InitCriticalObjects()", err, TraceCategoryEnum.Error);
                    Logs.Message("Ошибка загрузки критически важных файлов! Останавливаем клиент и запускаем конфигуратор.");
                    this.LaunchConfigurator();
                    this.StopZenneTro();
                    return false;
                }
            }

            try
            {
                // Serializer<T> keeps the loaded object in its static Instance, so Deserialize
                // must run before Instance is read. Every settings type in this file uses the same
                // pattern.
                Core.Store.Serializer<NetworkSettings>.Deserialize();
                this.NetworkSettings = Core.Store.Serializer<NetworkSettings>.Instance;
                if (!this.NetworkSettings.IsValid)
                {
                    throw new Exception("Неверные настройки соединения с интернет");
                }
            }
            catch
            {
                try
                {
                    Thread.Sleep(TimeSpan.FromSeconds(30));
                    string location = System.Reflection.Assembly.GetEntryAssembly().Location;
                    Environment.CurrentDirectory = location.Substring(0, location.LastIndexOf("\\"));
                    Core.Store.Serializer<NetworkSettings>.Deserialize();
                    this.NetworkSettings = Core.Store.Serializer<NetworkSettings>.Instance;
                    if (!this.NetworkSettings.IsValid)
                    {
                        throw new Exception("Неверные настройки соединения с интернет");
                    }
                }
                catch (Exception err)
                {
                    Logs.Trace("App.InitCriticalObjects()", err, TraceCategoryEnum.Error);
                    Logs.Message("Ошибка загрузки критически важных файлов! Останавливаем клиент и запускаем конфигуратор.");
                    this.LaunchConfigurator();
                    this.StopZenneTro();
                    return false;
                }
            }

            try
            {
                Core.Store.Serializer<HardwareSettings>.Deserialize();
                this.HardwareSettings = Core.Store.Serializer<HardwareSettings>.Instance;
                if (!this.HardwareSettings.IsValid)
                {
                    throw new Exception("Неверные настройки оборудования");
                }
            }
            catch
            {
                try
                {
                    Thread.Sleep(TimeSpan.FromSeconds(30));
                    string location = System.Reflection.Assembly.GetEntryAssembly().Location;
                    Environment.CurrentDirectory = location.Substring(0, location.LastIndexOf("\\"));
                    Core.Store.Serializer<HardwareSettings>.Deserialize();
                    this.HardwareSettings = Core.Store.Serializer<HardwareSettings>.Instance;
                    if (!this.HardwareSettings.IsValid)
                    {
                        throw new Exception("Неверные настройки оборудования");
                    }
                }
                catch (Exception err)
                {
                    Logs.Trace("App.InitCriticalObjects()", err, TraceCategoryEnum.Error);
                    Logs.Message("Ошибка загрузки критически важных файлов! Останавливаем клиент и запускаем конфигуратор.");
                    this.LaunchConfigurator();
                    this.StopZenneTro();
                    return false;
                }
            }

            // Reaching this line means all three settings loaded and validated, on either the
            // first or the retried attempt.
            return true;
        }

        /// <summary>
        /// Builds the services that need authorization data, then the settings-dependent parts, and
        /// finally replays a payment that an earlier run left incomplete. Command handlers are
        /// registered first, so the commands queued by LoadSettings and by the replay already have
        /// methods to run.
        /// </summary>
        private void InitObjects()
        {
            this.InitCommands();
            // Any status change raises StatusWrapper_OnChangeStatuses, which queues a ping and
            // shows or hides the out-of-service window.
            StatusWrapper.Initialize(this.AuthData.TerminalId);
            StatusWrapper.OnChangeStatuses += this.StatusWrapper_OnChangeStatuses;

            this.pBuilder = new ProxyBuilder();
            ProxyDestroyer proxyDestroyer = new ProxyDestroyer();

            // ключи подписи и самоподписанного объекта выводятся из пароля терминала
            string passwordHash = MD5HashHelper.GetMD5Hash(this.AuthData.Password);
            // Halves the MD5 hex digest: a 32-character hash keeps its first 16 characters. Both
            // derived keys start from this half, not from the full hash.
            string halfPasswordHash = passwordHash.Substring(0, passwordHash.Length / 2);
            string objectPassword = MD5HashHelper.GetMD5Hash(halfPasswordHash);
            // Object key: hash of the half, then hashed again with the object salt appended, i.e.
            // MD5(MD5(half) + salt).
            objectPassword = MD5HashHelper.GetMD5Hash(objectPassword + "<SELF_SIGNED_OBJECT_SALT>");
            // Signing key appends the salt first and then hashes twice: MD5(MD5(half + salt)).
            // Both keys go to WebServiceWrapper, so changing either chain changes what the web
            // service signs with.
            string signPassword = MD5HashHelper.GetMD5Hash(halfPasswordHash + "<SIGN_SALT>");
            signPassword = MD5HashHelper.GetMD5Hash(signPassword);

            // The wrapper reports balance answers and server result codes through the two events
            // subscribed next.
            this.WebService = new WebServiceWrapper(this.pBuilder, proxyDestroyer, "Integrator 4.7.9.44 RU", this.AuthData.Login, this.AuthData.Password, this.AuthData.TerminalId, signPassword, objectPassword);
            this.WebService.onServerGetBalance += this.WebService_onServerGetBalance;
            this.WebService.onServerAnswerReturned += this.WebService_onServerAnswerReturned;

            PaymentBaseWrapper.Initialize(this.AuthData.TerminalId, this.AuthData.Login, this.AuthData.Password);
            // GUIModelWrapper takes its provider counts from the payment base, so
            // PaymentBaseWrapper must be initialized first.
            GUIModelWrapper.Initialize(PaymentBaseWrapper.GetProvidersAndPaymentsCount(), this.GetValidations());
            EncashmentBaseWrapper.Initialize(this.AuthData.TerminalId, this.AuthData.Login, this.AuthData.Password);
            DEFCodesWrapper.Initialize();
            MNPWrapper.Initialize();
            BankInfoWrapper.Initialize();
            CommissionsWrapper.Initialize(this.AuthData.TerminalId);

            // Must run before the receipt check below, because it assigns FiscalServer.
            // FiscalServer defaults to mode None when its file is absent.
            this.LoadSettings();

            Core.Checks.Settings.ReceiptSettings receiptSettings = Core.Checks.Settings.ReceiptSettingsProvider.LoadSettings();
            // Any fiscal server mode forces the law receipt layout and drops bold fields from the
            // receipt settings before ChecksWrapper receives them.
            if (this.FiscalServer.Mode != FiscalServerMode.None)
            {
                receiptSettings.Type = Core.Checks.Settings.ReceiptType.Law;
                receiptSettings.BoldFields.Clear();
            }

            ChecksWrapper.Initialize(this.AuthData.TerminalId, receiptSettings);
            HopperWrapper.Initialize();
            DispenserWrapper.Initialize();
            IncompleteWrapper.Initialize();
            FiscalHistoryWrapper.Initialize();

            // проводим незавершенный платеж, если он остался с прошлого запуска
            try
            {
                string providerId, account;
                decimal amountAll, coinSum, cashlessSum;
                // GetIncompletePayment reports a sum that was accepted but never turned into a
                // payment. The payment is rebuilt with a fresh transaction id, and its commission
                // is recomputed.
                if (IncompleteWrapper.GetIncompletePayment(out providerId, out account, out amountAll, out coinSum, out cashlessSum))
                {
                    ProviderElement provider = GUIModelWrapper.GetProviderById(providerId);
                    // Commission rules depend on the current provider, so the provider is set
                    // before GetAmountTo splits amountAll into the credited amount.
                    CommissionsWrapper.SetCurrentProvider(provider.Provider);
                    decimal amount = CommissionsWrapper.GetAmountTo(amountAll, coinSum);
                    long transactionId = this.GetPaymentTransactionId();
                    // The card part travels in ExtData as CashlessSum=<sum>; GetReceiptFields
                    // parses it back to split cash and card lines. Example: cashlessSum 500 gives
                    // "CashlessSum=500;".
                    string extData = cashlessSum > decimal.Zero ? string.Format("CashlessSum={0};", cashlessSum) : string.Empty;

                    Core.Finances.Payments.Model.Payment payment = new Core.Finances.Payments.Model.Payment
                        {
                            Account = account,
                            Amount = amount,
                            AmountAll = amountAll,
                            Comment = "Незавершенный платеж",
                            ExtData = extData,
                            PaymentDate = DateTime.Now,
                            ProviderId = providerId,
                            TransactionId = transactionId
                        };
                    // The signature is taken only after every field has been filled in.
                    payment.Signature = PaymentSigner.GetSignature(payment);

                    // Payments for these provider ids go through the lottery payment helper
                    // instead of the ordinary payment base.
                    string[] normeVoProviders = { "4540b", "4050c", "4050d", "4050r", "4050e", "4050g", "4050f", "4050x" };
                    if (normeVoProviders.Contains(providerId))
                    {
                        Logs.Message(string.Format("Обнаружен незавершенный платеж столото. Провайдер: {0}, сумма: {1}, номер {2}", provider.UIElement.Label, amountAll, account));
                        ui.advert.NormeVo.Helpers.LotteryFiscalCheck lotteryCheck;
                        // The lottery check produced here is not used further in this replay.
                        new ZenneTro.UI.Advert.NormeVo.Helpers.LotteryPayment(this).AddPayment(providerId, payment.Account, payment.AmountAll, payment.Amount, cashlessSum, false, out lotteryCheck);
                    }
                    else
                    {
                        Logs.Message(string.Format("Обнаружен незавершенный платеж. Провайдер: {0}, сумма: {1}, номер {2}", provider.UIElement.Label, amountAll, account));
                        // Ordinary replay: the payment is stored, and sending it is queued
                        // together with a ping.
                        PaymentBaseWrapper.AddPaymentToBase(payment);
                        CommandController.AddCommands(Command.SendPayments, Command.Ping);
                    }
                }
            }
            catch (Exception err)
            {
                // A failed replay is logged and startup continues; the incomplete record is left
                // as it was by this code.
                Logs.Trace("App.InitObjects() incomplete payment", err, TraceCategoryEnum.Error);
            }

            // Log cleanup runs once per start, after initialization.
            Logs.ClearLogs();
        }

        /// <summary>
        /// The network timer fires 10 s after startup and then every 60 s. Printer polling starts
        /// after 60 s and repeats every 30 s. Both callbacks run on thread-pool threads and use
        /// AppFlags busy flags to skip overlapping runs.
        /// </summary>
        private void RunThreads()
        {
            this.AppThreadAndTimers.NetworkThreadTimer = new System.Threading.Timer(this.NetworkThread, null, 10000, 60000);
            // The printer timer is created only if a printer object exists at this moment; a
            // printer assigned later gets no polling.
            if (this.Printer != null)
            {
                this.AppThreadAndTimers.PrinterStatusThreadTimer = new System.Threading.Timer(this.CheckPrinterStatus, null, 60000, 30000);
            }
        }

        /// <summary>
        /// Maps every command id to the method that executes it. A subset also gets a repeat
        /// interval in the scheduler, some with an extra callback. A command absent from the
        /// executor table has no method here to run it.
        /// </summary>
        private void InitCommands()
        {
            CommandExecutor.Initialize(new Dictionary<Command, Func<bool>>
                {
                    { Command.Ping, this.Ping },
                    { Command.NormeVoSmartPing, this.NormeVoSmartPing },
                    { Command.SendPayments, this.SendPayments },
                    { Command.SendChecks, this.SendChecks },
                    { Command.SendEncashments, this.SendEncashments },
                    { Command.SendHardwareInfo, this.SendHardwareInfo },
                    { Command.CommissionsLoading, this.CommissionsLoading },
                    { Command.GetRequisites, this.GetRequisites },
                    { Command.GetNotAvailableProviders, this.GetNotAvailableProviders },
                    { Command.GetCustomProviders, this.GetCustomProviders },
                    { Command.GetThirdButton, this.GetThirdButton },
                    { Command.GetBindingsDictionary, this.GetBindingsDictionary },
                    { Command.GetTopProviders, this.GetTopProviders },
                    { Command.TimeSynchronization, this.TimeSynchronization },
                    { Command.GetBanners, this.GetBanners },
                    { Command.Authorize, this.Authorize },
                    { Command.Reset, this.Reset },
                    { Command.GetTerminalWorkParams, this.GetTerminalWorkParams },
                    { Command.HardReset, this.HardReset },
                    { Command.Shutdown, this.ShutdownKiosk },
                    { Command.Restart, this.Restart },
                    { Command.ResetBillValidator, this.ResetBillValidator },
                    { Command.Screenshot, this.Screenshot },
                    { Command.SendLogsOnServer, this.SendLogsOnServer },
                    { Command.Update, this.Update },
                    { Command.StopTerminal, this.StopTerminal },
                    { Command.RecommenceTerminal, this.RecommenceTerminal },
                    { Command.RecoilUpdate, this.RecoilUpdate },
                    { Command.DetermineExtendedStatuses, this.DetermineExtendedStatuses },
                    { Command.DisplayOnOff, this.DisplayOnOff },
                    { Command.SMSNotification, this.SMSNotification },
                    { Command.LoadParametrizedTasks, this.LoadParametrizedTasks },
                    { Command.WriteInRegistry, this.WriteInRegistry },
                    { Command.LoadGlobalWhiteList, this.LoadGlobalWhiteList }
                });

            // Intervals for periodic commands. Where present, the second argument is the method
            // handed to the scheduler with the interval, such as CheckPing for Ping and Reboot for
            // Reset.
            CommandScheduler.Initialize(new Dictionary<Command, Schedule>
                {
                    { Command.Ping, new Schedule(TimeSpan.FromMinutes(1), this.CheckPing) },
                    { Command.NormeVoSmartPing, new Schedule(TimeSpan.FromMinutes(1), this.NormeVoSmartPing) },
                    { Command.SendHardwareInfo, new Schedule(TimeSpan.MaxValue) },
                    { Command.Reset, new Schedule(TimeSpan.FromMinutes(20), this.Reboot) },
                    { Command.DetermineExtendedStatuses, new Schedule(TimeSpan.FromMinutes(2)) },
                    { Command.DisplayOnOff, new Schedule(TimeSpan.FromMinutes(2)) },
                    { Command.SMSNotification, new Schedule(TimeSpan.FromMinutes(3)) },
                    { Command.SendPayments, new Schedule(TimeSpan.FromMinutes(2), this.CheckPayments) },
                    { Command.SendEncashments, new Schedule(TimeSpan.FromMinutes(2), this.CheckEncashments) },
                    { Command.SendChecks, new Schedule(TimeSpan.FromMinutes(2), this.SendChecks) }
                });

            // Adding a command runs the executor at once, but only after the client has been up
            // for 1.5 minutes. Parametrized tasks react only to validator firmware updates.
            CommandController.OnAddCommand += this.CommandController_OnAddCommand;
            ParametrizedTaskController.OnAddTask += this.ParametrizedTaskController_OnAddTask;
        }

        /// <summary>
        /// Loads the cached copies of settings the server supplies. Each block follows one pattern:
        /// set a default, deserialize, throw on an invalid object, and discard or reset data saved
        /// for another terminal id. Missing or invalid data usually queues the matching Get command
        /// so the server resends it; which blocks do so differs. A failure in one block never stops
        /// the others.
        /// </summary>
        private void LoadSettings()
        {
            BasicDataWrapper.Initialize(this.AuthData.TerminalId, this.AuthData.Login, this.AuthData.Password);

            // реквизиты
            try
            {
                Core.Store.Serializer<RequisitesSettings>.Deserialize();
                this.Requisites = Core.Store.Serializer<RequisitesSettings>.Instance;
                if (!this.Requisites.IsValid)
                {
                    throw new Exception("Неверные реквизиты");
                }

                // Requisites saved for another terminal are dropped and requested again. Until
                // they arrive, TerminalAddress and the other requisite properties return empty
                // strings.
                if (this.Requisites.TerminalId != this.AuthData.TerminalId)
                {
                    this.Requisites = null;
                    CommandController.AddCommand(Command.GetRequisites);
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                // No file yet, so the requisites are requested from the server.
                CommandController.AddCommand(Command.GetRequisites);
            }
            catch (Exception err)
            {
                CommandController.AddCommand(Command.GetRequisites);
                Logs.Trace("App.LoadSettings().RequisitesSettings", err, TraceCategoryEnum.Error);
            }

            // пользовательские провайдеры
            try
            {
                Core.Store.Serializer<CustomProvidersModel>.Deserialize();
                CustomProvidersModel customProviders = Core.Store.Serializer<CustomProvidersModel>.Instance;
                if (!customProviders.IsValid)
                {
                    throw new Exception("Неверные кастомные провайдеры");
                }

                // Custom providers saved for another terminal are not merged into the GUI model;
                // the server copy is requested instead. A missing file is accepted silently and
                // nothing is requested.
                if (customProviders.TerminalId != this.AuthData.TerminalId)
                {
                    CommandController.AddCommand(Command.GetCustomProviders);
                }
                else
                {
                    GUIModelWrapper.AddProviders(CustomProvidersHelper.Convert(customProviders.Model));
                }
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                CommandController.AddCommand(Command.GetCustomProviders);
                Logs.Trace("App.LoadSettings().CustomProviders", err, TraceCategoryEnum.Error);
            }

            // недоступные провайдеры
            try
            {
                Core.Store.Serializer<NotAvailableProvidersSettings>.Deserialize();
                this.NotAvailableProviders = Core.Store.Serializer<NotAvailableProvidersSettings>.Instance;
                if (!this.NotAvailableProviders.IsValid)
                {
                    throw new Exception("Неверные недоступные провайдеры");
                }

                if (this.NotAvailableProviders.TerminalId != this.AuthData.TerminalId)
                {
                    this.NotAvailableProviders = null;
                }

                // Only a list belonging to this terminal marks providers as unavailable. Every
                // outcome of this block requests a fresh list.
                if (this.NotAvailableProviders != null)
                {
                    GUIModelWrapper.MarkNotAvailableProviders(this.NotAvailableProviders.NotAvailableProviders);
                }

                CommandController.AddCommand(Command.GetNotAvailableProviders);
            }
            catch (System.IO.FileNotFoundException)
            {
                CommandController.AddCommand(Command.GetNotAvailableProviders);
            }
            catch (Exception err)
            {
                CommandController.AddCommand(Command.GetNotAvailableProviders);
                Logs.Trace("App.LoadSettings().NotAvailableProvidersSettings", err, TraceCategoryEnum.Error);
            }

            // третья кнопка
            try
            {
                // Default used when the file is absent: Overseas type for this terminal. No
                // request is queued in that case.
                this.ThirdButton = new ThirdButtonModel { TerminalId = this.AuthData.TerminalId, Type = ThirdButtonType.Overseas };
                Core.Store.Serializer<ThirdButtonModel>.Deserialize();
                this.ThirdButton = Core.Store.Serializer<ThirdButtonModel>.Instance;
                if (!this.ThirdButton.IsValid)
                {
                    throw new Exception("Неверная 3 кнопка");
                }

                if (this.ThirdButton.TerminalId != this.AuthData.TerminalId)
                {
                    this.ThirdButton = new ThirdButtonModel { TerminalId = this.AuthData.TerminalId, Type = ThirdButtonType.Overseas };
                    CommandController.AddCommand(Command.GetThirdButton);
                }

                // Only a custom-template third button needs a custom group built in the GUI model
                // and registered with the facade.
                if (this.ThirdButton.Type == ThirdButtonType.CustomTemplate)
                {
                    GUIModelWrapper.CreateCustomGroup(this.ThirdButton.Name, this.ThirdButton.Parameters);
                    ZenneTro.UI.Helpers.GUIElementFacade.SetThirdButton(this.ThirdButton);
                }
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                CommandController.AddCommand(Command.GetThirdButton);
                Logs.Trace("App.LoadSettings().ThirdButton", err, TraceCategoryEnum.Error);
            }

            // словарь привязок
            try
            {
                Core.Store.Serializer<BindingsSettings>.Deserialize();
                this.Bindings = Core.Store.Serializer<BindingsSettings>.Instance;
                if (!this.Bindings.IsValid)
                {
                    // Throwing FileNotFoundException sends an invalid dictionary down the same
                    // path as a missing one: a new dictionary is requested and nothing is logged.
                    throw new System.IO.FileNotFoundException("Не валидный словарь привязок");
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                CommandController.AddCommand(Command.GetBindingsDictionary);
            }
            catch (Exception err)
            {
                CommandController.AddCommand(Command.GetBindingsDictionary);
                Logs.Trace("App.LoadSettings().GetBindingDictionary", err, TraceCategoryEnum.Error);
            }

            // топовые провайдеры
            try
            {
                // Empty default keeps TopProviders non-null when the file is missing. In that case
                // the fixed list is not pushed to the facade and nothing is requested.
                this.TopProviders = new TopProvidersModel { TerminalId = this.AuthData.TerminalId, Providers = new List<string>() };
                Core.Store.Serializer<TopProvidersModel>.Deserialize();
                this.TopProviders = Core.Store.Serializer<TopProvidersModel>.Instance;
                if (!this.TopProviders.IsValid)
                {
                    throw new Exception("Неверные топовые провайдеры");
                }

                if (this.TopProviders.TerminalId != this.AuthData.TerminalId)
                {
                    this.TopProviders = new TopProvidersModel { TerminalId = this.AuthData.TerminalId, Providers = new List<string>() };
                    CommandController.AddCommand(Command.GetTopProviders);
                }

                ZenneTro.UI.Helpers.GUIElementFacade.SetFixedTopProviders(this.TopProviders.Providers);
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                CommandController.AddCommand(Command.GetTopProviders);
                Logs.Trace("App.LoadSettings().TopProviders", err, TraceCategoryEnum.Error);
            }

            // рекламные баннеры
            try
            {
                Core.Store.Serializer<Core.Settings.Custom.Banners.BannersSettings>.Deserialize();
                this.Banners = Core.Store.Serializer<Core.Settings.Custom.Banners.BannersSettings>.Instance;
                if (!this.Banners.IsValid)
                {
                    throw new Exception("Неверные рекламные баннеры");
                }

                // UpdateAdvMethod sets NeedCopy after preparing banners in temp. Here the new
                // files replace the banner folder, temp is cleared only if the copy succeeded, and
                // the flag is saved back as false so the copy happens once. When no copy is
                // pending, fresh banners are requested instead.
                if (this.Banners.NeedCopy)
                {
                    string bannersDirectory = Environment.CurrentDirectory + "/content/banners/";
                    string tempDirectory = Environment.CurrentDirectory + "/temp/";
                    global::Update.Logic.FileManager.ClearDirectory(bannersDirectory);
                    if (global::Update.Logic.FileManager.CopyFiles(tempDirectory, bannersDirectory))
                    {
                        global::Update.Logic.FileManager.ClearDirectory(tempDirectory);
                    }

                    this.Banners.NeedCopy = false;
                    Core.Store.Serializer<Core.Settings.Custom.Banners.BannersSettings>.Instance = this.Banners;
                    Core.Store.Serializer<Core.Settings.Custom.Banners.BannersSettings>.Serialize();
                }
                else
                {
                    CommandController.AddCommand(Command.GetBanners);
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                CommandController.AddCommand(Command.GetBanners);
            }
            catch (Exception err)
            {
                CommandController.AddCommand(Command.GetBanners);
                Logs.Trace("App.LoadSettings().GetBanners", err, TraceCategoryEnum.Error);
            }

            // фискальный сервер
            try
            {
                // Mode None is the fallback when the file is missing or cannot be read.
                // InitObjects and HandleNewPayment then compare against a non-null object.
                this.FiscalServer = new FiscalServerSettings { Mode = FiscalServerMode.None };
                Core.Store.Serializer<FiscalServerSettings>.Deserialize();
                this.FiscalServer = Core.Store.Serializer<FiscalServerSettings>.Instance;
                if (!this.FiscalServer.IsValid)
                {
                    throw new Exception("Неверные настройки фискального сервера");
                }

                // Each mode raises its own common status: Hard and Agile share one, FiscalFarm and
                // FiscalSupport each have their own, and None raises nothing.
                if (this.FiscalServer.Mode == FiscalServerMode.Hard || this.FiscalServer.Mode == FiscalServerMode.Agile)
                {
                    StatusWrapper.SetCommonStatus(StatusEnum.FiscalServerMode);
                }

                if (this.FiscalServer.Mode == FiscalServerMode.FiscalFarm)
                {
                    StatusWrapper.SetCommonStatus(StatusEnum.FiscalFarmMode);
                }

                if (this.FiscalServer.Mode == FiscalServerMode.FiscalSupport)
                {
                    StatusWrapper.SetCommonStatus(StatusEnum.FiscalSupportMode);
                }
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadSettings().FiscalServerSettings", err, TraceCategoryEnum.Error);
            }

            // глобальный белый список
            try
            {
                Core.Store.Serializer<GlobalWhiteList>.Deserialize();
                this.WhiteList = Core.Store.Serializer<GlobalWhiteList>.Instance;
                if (!this.WhiteList.IsValid)
                {
                    throw new Exception("Неверный глобальный белый список");
                }

                // A whitelist saved for another terminal becomes null rather than an empty list.
                // WhiteList is also null when the file is missing, so readers must allow null.
                if (this.WhiteList.TerminalId != this.AuthData.TerminalId)
                {
                    this.WhiteList = null;
                }
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadSettings().GlobalWhiteList", err, TraceCategoryEnum.Error);
            }

            // режим работы монитора
            try
            {
                // Fallback when the file is missing: the monitor stays always on.
                this.MonitorSettings = new MonitorWorkSettings { WorkMode = MonitorWorkMode.AlwaysOn };
                Core.Store.Serializer<MonitorWorkSettings>.Deserialize();
                this.MonitorSettings = Core.Store.Serializer<MonitorWorkSettings>.Instance;
                if (!this.MonitorSettings.IsValid)
                {
                    throw new Exception("Неверные настройки работы монитора");
                }
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadSettings().MonitorSettings", err, TraceCategoryEnum.Error);
            }

            // тема интерфейса
            try
            {
                // Defaults when the file is absent: theme 1, lottery off, holiday theme on.
                // CurrentInterfaceTheme casts this number straight to the InterfaceTheme enum.
                this.InterfaceThemeSettings = new InterfaceThemeSettings { CurrentInterfaceTheme = 1, NormeVoLotteryEnable = false, UseHolidayTheme = true };
                Core.Store.Serializer<InterfaceThemeSettings>.Deserialize();
                this.InterfaceThemeSettings = Core.Store.Serializer<InterfaceThemeSettings>.Instance;
                if (!this.InterfaceThemeSettings.IsValid)
                {
                    throw new Exception("Неверные настройки темы интерфейса");
                }
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadSettings().InterfaceThemeSettings", err, TraceCategoryEnum.Error);
            }

            // разные настройки
            try
            {
                // Work parameters are requested on every start, regardless of the local copy.
                CommandController.AddCommand(Command.GetTerminalWorkParams);
                this.OtherSettings = new OtherSettings();
                Core.Store.Serializer<OtherSettings>.Deserialize();
                this.OtherSettings = Core.Store.Serializer<OtherSettings>.Instance;
                if (!this.OtherSettings.IsValid)
                {
                    throw new Exception("Неверные разные настройки");
                }

                // With this processing flag set, the provider with id 5000 is renamed to 5000a and
                // enabled in the GUI model. Later lookups by id must use the new value.
                if (this.OtherSettings.UseQiwiProcessing)
                {
                    ProviderElement qiwiProvider = GUIModelWrapper.GetProviderById("5000");
                    if (qiwiProvider != null)
                    {
                        qiwiProvider.Provider.ProviderId = "5000a";
                        qiwiProvider.Provider.IsEnabled = true;
                    }
                }
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadSettings().OtherSettings", err, TraceCategoryEnum.Error);
            }

            // SMS-оповещения
            try
            {
                this.SMSSettings = new SMSSettings();
                Core.Store.Serializer<SMSSettings>.Deserialize();
                this.SMSSettings = Core.Store.Serializer<SMSSettings>.Instance;
                if (!this.SMSSettings.IsValid)
                {
                    throw new Exception("Неверные настройки SMS оповещения");
                }
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadSettings().SMSSettings", err, TraceCategoryEnum.Error);
            }

            // сторожевой таймер
            try
            {
                this.WatchDogSettings = new WatchDogSettings();
                Core.Store.Serializer<WatchDogSettings>.Deserialize();
                this.WatchDogSettings = Core.Store.Serializer<WatchDogSettings>.Instance;
                if (!this.WatchDogSettings.IsValid)
                {
                    throw new Exception("Неверные настройки сторожевого таймера");
                }
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadSettings().WatchDogSettings", err, TraceCategoryEnum.Error);
            }

            // чеки для отправки в ферму
            try
            {
                // Pending farm checks are keyed by transaction id; HandleNewPayment adds e-mail
                // checks here and saves the whole object. A store belonging to another terminal is
                // replaced by an empty one, discarding its checks.
                this.ChecksForOnlineFarm = new ChecksForOnlineFarmSettings { TerminalId = this.AuthData.TerminalId, Checks = new Dictionary<long, List<FiscalCheckPosition>>() };
                Core.Store.Serializer<ChecksForOnlineFarmSettings>.Deserialize();
                this.ChecksForOnlineFarm = Core.Store.Serializer<ChecksForOnlineFarmSettings>.Instance;
                if (!this.ChecksForOnlineFarm.IsValid)
                {
                    throw new Exception("Неверные чеки для отправки в ферму");
                }

                if (this.ChecksForOnlineFarm.TerminalId != this.AuthData.TerminalId)
                {
                    this.ChecksForOnlineFarm = new ChecksForOnlineFarmSettings { TerminalId = this.AuthData.TerminalId, Checks = new Dictionary<long, List<FiscalCheckPosition>>() };
                }
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadSettings().ChecksForOnlineFarmSettings", err, TraceCategoryEnum.Error);
            }

            // чеки столото
            try
            {
                // Same handling as the farm checks, for lottery checks that carry a cashless share
                // per position.
                this.ChecksForNormevo = new ChecksForNormevoSettings { TerminalId = this.AuthData.TerminalId, Checks = new Dictionary<long, List<FiscalCheckPosition2>>() };
                Core.Store.Serializer<ChecksForNormevoSettings>.Deserialize();
                this.ChecksForNormevo = Core.Store.Serializer<ChecksForNormevoSettings>.Instance;
                if (!this.ChecksForNormevo.IsValid)
                {
                    throw new Exception("Неверные чеки столото");
                }

                if (this.ChecksForNormevo.TerminalId != this.AuthData.TerminalId)
                {
                    this.ChecksForNormevo = new ChecksForNormevoSettings { TerminalId = this.AuthData.TerminalId, Checks = new Dictionary<long, List<FiscalCheckPosition2>>() };
                }
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadSettings().ChecksForNormevoSettings", err, TraceCategoryEnum.Error);
            }

            // настройки принтера
            try
            {
                // LoadPrinterSettings already falls back to the model's defaults, so errors
                // reaching these catches come from outside its own load.
                this.PrinterSettings = this.LoadPrinterSettings(this.HardwareSettings.Printer.Model);
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadSettings().LoadPrinterSettings", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Disposes every registered object. When InitAppObjects never ran, the list is null and
        /// nothing happens.
        /// </summary>
        public void Dispose()
        {
            if (this.DisposableObjects != null)
            {
                foreach (IDisposable disposable in this.DisposableObjects)
                {
                    disposable.Dispose();
                }
            }
        }
        #endregion
                
        #region Обработчики событий

        /// <summary>
        /// Non-fatal UI exceptions are logged and marked handled so WPF keeps running. A failure
        /// while logging falls back to Logs.Trace.
        /// </summary>
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                Logs.Error(e.Exception, "Не фатальное исключение");
            }
            catch (Exception err2)
            {
                Logs.Trace(err2, TraceCategoryEnum.Error);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Runs for exceptions that no handler caught on any thread. The runtime normally
        /// terminates afterwards, so this only logs and closes the named-pipe host.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception err = e.ExceptionObject as Exception;
            try
            {
                Logs.Error(err, "Фатальное исключение! Crash программы!");
            }
            catch (Exception err2)
            {
                Logs.Trace(err2, TraceCategoryEnum.Error);
            }

            CloseNamedPipe();
        }

        /// <summary>
        /// A new connection runs any queued commands immediately.
        /// </summary>
        private void ConnectionWrapper_Connected(object sender, EventArgs e)
        {
            Core.Control.Commands.CommandExecutor.Execute();
        }

        /// <summary>
        /// Losing the link starts NetworkThread on a pool thread without waiting for its timer. It
        /// also sets ResetTaskFlag, so a following run resets the modem. If NetworkThread is
        /// already busy, the extra call returns at its flag check.
        /// </summary>
        private void ConnectionWrapper_Disconnected(object sender, EventArgs e)
        {
            Logs.Message("Подключение к интернет оборвано");
            new Action<object>(NetworkThread).BeginInvoke(null, null, null);
            RebootController.ResetTaskFlag = true;
        }

        /// <summary>
        /// Stores the acceptor state in StatusWrapper and handles two cases. A removed cassette
        /// opens the admin menu unless money entry is on screen. During money entry, a fishing or
        /// barcode-money event marks ExtData once. Example: Fishing appends "fishing=0;",
        /// BarCodeMoney appends "fishing=1;", and a repeated event adds nothing.
        /// </summary>
        private void BillAcceptor_OnChangeStatus(BillAcceptorStateEnum obj)
        {
            try
            {                
                StatusWrapper.BillAcceptor = StatusConverter.Convert(obj);
                if (StatusWrapper.BillAcceptor == StatusEnum.CasseteOut)
                {
                    Logs.Message("Снят стекер купюроприемника");
                    if (!this.ItsEnterMoneyPage)
                    {
                        this.ShowAdminMenu();
                    }
                }

                if (this.ItsEnterMoneyPage)
                {
                    if (obj == BillAcceptorStateEnum.Fishing || obj == BillAcceptorStateEnum.BarCodeMoney)
                    {
                        string typeOfAcceptor = "fishing=" + (obj == BillAcceptorStateEnum.Fishing ? 0 : 1) + ";";
                        if (!this.Prepayment.ExtData.Contains(typeOfAcceptor))
                        {
                            this.Prepayment.ExtData += typeOfAcceptor;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.BillAcceptor_OnChangeStatus()", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Veto callback asked before a note is taken. Banned nominals are refused; otherwise the
        /// note fits only if the running total stays within the provider's maximum. Example: with
        /// MaxSum 15000 and AmountAll 14500, a 500 note gives 15000 and is accepted, while a 1000
        /// note gives 15500 and is refused. If the check throws, for instance with no provider
        /// selected, the note is accepted.
        /// </summary>
        private bool BillAcceptor_CanBeAccepted(int arg)
        {
            try
            {
                if (Core.Settings.Common.BanknoteNominal.BanknoteNominalWrapper.NominalIsBanned(arg))
                {
                    return false;
                }
                return this.Prepayment.Provider.Provider.MaxSum >= this.Prepayment.AmountAll + arg;
            }
            catch (Exception err)
            {
                Logs.Trace("App.BillAcceptor_CanBeAccepted(...)", err, TraceCategoryEnum.Error);
                return true;
            }         
        }

        /// <summary>
        /// Only banknote acceptances count as successes for validator efficiency;
        /// BillAcceptor_OnRejecting adds failed attempts.
        /// </summary>
        private void BillAcceptor_BillAccepted(int obj)
        {
            this.HandleMoney(obj, Core.Finances.Payments.Model.MoneyTypeEnum.Banknote);
            ValidatorEfficiencyFacade.AddToSuccessAttempts();
        }

        /// <summary>
        /// Coins reported by the bill acceptor raise HasCoinSolve, then go through the same
        /// handling as coins from a separate coin acceptor.
        /// </summary>
        private void BillAcceptor_CoinAccepted(int obj)
        {
            StatusWrapper.SetCommonStatus(StatusEnum.HasCoinSolve);
            this.HandleMoney(obj, Core.Finances.Payments.Model.MoneyTypeEnum.Coin);            
        }

        private void CoinSolve_CoinAccepted(int obj)
        {
            this.HandleMoney(obj, Core.Finances.Payments.Model.MoneyTypeEnum.Coin);            
        }

        /// <summary>
        /// Card sums share HandleMoney with cash; the Card type also makes it add to
        /// Prepayment.CashlessSum.
        /// </summary>
        private void Cashless_SumAccepted(int obj)
        {
            this.HandleMoney(obj, Core.Finances.Payments.Model.MoneyTypeEnum.Card);
        }

        private void Cashless_OnChangeState(CashlessState obj)
        {
            this.ChangeCashlessState(obj);
        }
        
        private void BillAcceptor_OnRejecting()
        {
            ValidatorEfficiencyFacade.AddToAttempts();
            Logs.AsyncMessage("Неуспешная попытка приема купюры");
        }

        /// <summary>
        /// Any nonzero code is logged. The listed codes also mark the terminal as unauthorized and
        /// queue re-authorization; code 0 produces nothing.
        /// </summary>
        private void WebService_onServerAnswerReturned(int obj)
        {
            if (obj != 0)
            {
                Logs.Message("Сервер вернул ошибку №" + obj);
            }

            if (obj == 6 || obj == 7 || obj == 9 || obj == 11 || obj == 12 || obj == 13 || obj == 14 || obj == 15 || obj == 21)
            {
                Logs.Message("Требуется заново выполнить авторизацию");
                StatusWrapper.SetCommonStatus(StatusEnum.NotAuthorize);
                CommandController.AddCommand(Command.Authorize);
            }
        }
        
        /// <summary>
        /// Stores the balance answer and compares the overdraft status before and after it. The
        /// logged available sum is arg1 minus arg2: 5000 and 1200 log 3800. Logging happens at most
        /// every 30 minutes, unless the NotEnoughMoney status flipped.
        /// </summary>
        private void WebService_onServerGetBalance(decimal arg1, decimal arg2)
        {            
            bool overdraft = StatusWrapper.InCommonStatus(StatusEnum.NotEnoughMoney);
            BasicDataWrapper.SetBalanceAndOverdraft(arg1, arg2);
            bool currentOverdraft = StatusWrapper.InCommonStatus(StatusEnum.NotEnoughMoney);
            // в лог сообщение о доступном балансе будет выводиться каждые полчаса или при смене статуса баланса
            if (DateTime.Now.Subtract(AppDateTimes.LastOutputBalanceInLog) > TimeSpan.FromMinutes(30) || overdraft != currentOverdraft)
            {
                Logs.Message(string.Format("Доступно средств: {0}", (arg1 - arg2)));
                AppDateTimes.LastOutputBalanceInLog = DateTime.Now;
            }
        }

        /// <summary>
        /// The satellite asks this before restarting the client; the restart is refused while money
        /// entry is on screen.
        /// </summary>
        private bool ServiceClient_OnMayBeReeboot()
        {
            return !this.ItsEnterMoneyPage;
        }

        private bool ServiceClient_OnRun()
        {
            return true;
        }

        /// <summary>
        /// Current statuses converted to numeric codes for the satellite.
        /// </summary>
        private long[] ServiceClient_OnGetState()
        {
            return StatusHelper.Convert(StatusWrapper.AllStatuses);
        }

        private void ServiceClient_OnDisposeResource()
        {
            this.Dispose();
        }

        /// <summary>
        /// Each status change queues a ping and re-evaluates the out-of-service window.
        /// </summary>
        private void StatusWrapper_OnChangeStatuses()
        {
            CommandController.AddCommand(Command.Ping);
            this.ShowOrHideNotWorkWindow();
        }

        /// <summary>
        /// During the first 1.5 minutes after launch, added commands are only queued. After that,
        /// each addition triggers the executor at once.
        /// </summary>
        private void CommandController_OnAddCommand()
        {
            if (DateTime.Now.Subtract(this.AppDateTimes.LaunchTime) > TimeSpan.FromMinutes(1.5))
            {
                CommandExecutor.Execute();
            }
        }

        /// <summary>
        /// Only a firmware-update task starts work here, on a pool thread.
        /// LoadValidatorFirmwareMethod's own busy flag keeps repeated tasks from overlapping.
        /// </summary>
        private void ParametrizedTaskController_OnAddTask(ParametrizedTask obj)
        {
            if (obj == ParametrizedTask.ValidatorFirmwareUpdate)
            {
                new Action(this.LoadValidatorFirmwareMethod).BeginInvoke(null, null);
            }
        }
        #endregion

        #region Внутренние методы

        internal Core.Settings.Custom.Authorization.AuthorizationData AuthData { get; set; }
        internal NetworkSettings NetworkSettings { get; private set; }
        internal HardwareSettings HardwareSettings { get; private set; }
        /// <summary>
        /// Null until valid requisites for this terminal are loaded or received; the requisite
        /// properties below check for that.
        /// </summary>
        internal RequisitesSettings Requisites { get; set; }
        internal hardware.Common.Printers.Settings.PrinterSettings PrinterSettings { get; set; }
        internal ThirdButtonModel ThirdButton { get; set; }
        internal TopProvidersModel TopProviders { get; set; }
        internal NotAvailableProvidersSettings NotAvailableProviders { get; set; }
        internal ChecksForOnlineFarmSettings ChecksForOnlineFarm { get; set; }
        internal ChecksForNormevoSettings ChecksForNormevo { get; set; }
        internal Core.Settings.Common.Monitor.MonitorWorkSettings MonitorSettings { get; set; }
        internal Core.Settings.Common.OtherSettings OtherSettings { get; set; }
        internal Core.Settings.Common.InterfaceTheme.InterfaceThemeSettings InterfaceThemeSettings { get; set; }
        internal Core.Settings.Common.SMSSettings SMSSettings { get; set; }
        internal Core.Settings.Common.WatchDogSettings WatchDogSettings { get; set; }
        internal Core.Settings.Custom.Banners.BannersSettings Banners { get; set; }
        internal Core.Settings.Custom.Bindings.BindingsSettings Bindings { get; set; }
        internal Core.Settings.Custom.Lists.GlobalWhiteList WhiteList { get; set; }
        internal Core.Settings.Common.Fiscal.FiscalServerSettings FiscalServer { get; set; }

        // Устройства
        internal Dictionary<DeviceType, string> DeviceNames { get; set; }
        internal GSMModemWrapper ModemWrapper { get; set; }
        internal SignalLevelEnum SignalLevel { get; set; }
        internal CellularProviderEnum SIMCardProvider { get; set; }
        internal decimal SIMCardBalance { get; set; }
        /// <summary>
        /// Holds two flags that work together. ResetTaskFlag is a pending request from events;
        /// ResetIsNeed is what NetworkThread computes and acts on within one pass.
        /// </summary>
        internal ModemRebootController RebootController { get; set; }
        internal WebServiceWrapper WebService { get; set; }
        internal IBillAcceptor BillAcceptor { get; set; }
        internal ICoinAcceptor CoinAcceptor { get; set; }
        internal IWatchDog WatchDog { get; set; }
        internal ICoinHopper CoinHopper { get; set; }
        internal IBillDispenser Dispenser { get; set; }
        internal ICashlessDevice Cashless { get; set; }

        internal IPrinter Printer { get; set; }        

        # region Присутствие в сети
        /// <summary>
        /// WCF host for the client's own pipe endpoint; CloseNamedPipe closes it on fatal errors.
        /// </summary>
        private ServiceHost ServiceHost { get; set; }  
        /// <summary>
        /// Created lazily by GetProxy and reused for every satellite call.
        /// </summary>
        private ChannelFactory<INetNamedPipeServiceSatellite> ChannelFactory { get; set; }
        #endregion

        private List<IDisposable> DisposableObjects { get; set; }

        private DateTime StartAdvUpdate { get; set; }
        
        /// <summary>
        /// Money collected for the current payment. HandleMoney fills it, and HandleNewPayment
        /// turns it into payments and clears it.
        /// </summary>
        internal Core.Finances.Payments.Model.PrepayInfo Prepayment { get; private set; }

        internal ProxyBuilder pBuilder { get; set; }

        /// <summary>
        /// Requisite values come from the server-supplied dictionary. A missing key, a null value
        /// or absent requisites yields an empty string, never null; the next four properties behave
        /// the same.
        /// </summary>
        internal string TerminalAddress
        {
            get
            {
                string result = string.Empty;
                if (Requisites != null && Requisites.Requisites != null
                    && Requisites.Requisites.ContainsKey("Address") && Requisites.Requisites["Address"] != null)
                {
                    result = Requisites.Requisites["Address"];
                }

                return result;
            }
        }
        internal string PerformerName
        {
            get
            {
                string result = string.Empty;
                if (Requisites != null && Requisites.Requisites != null
                    && Requisites.Requisites.ContainsKey("Performer") && Requisites.Requisites["Performer"] != null)
                {
                    result = Requisites.Requisites["Performer"];
                }

                return result;
            }
        }
        internal string PerformerITN
        {
            get
            {
                string result = string.Empty;
                if (Requisites != null && Requisites.Requisites != null
                    && Requisites.Requisites.ContainsKey("Performer_TYN") && Requisites.Requisites["Performer_TYN"] != null)
                {
                    result = Requisites.Requisites["Performer_TYN"];
                }

                return result;
            }
        }
        internal string ContactPhone
        {
            get
            {
                string result = string.Empty;
                if (Requisites != null && Requisites.Requisites != null
                    && Requisites.Requisites.ContainsKey("Owner_Phone") && Requisites.Requisites["Owner_Phone"] != null)
                {
                    result = Requisites.Requisites["Owner_Phone"];
                }

                return result;
            }
        }
        /// <summary>
        /// Multi-line support phones are joined into one line: "A" + NewLine + "B" becomes "A. B".
        /// </summary>
        internal string SupportPhone
        {
            get
            {
                string result = string.Empty;
                if (Requisites != null && Requisites.Requisites != null
                    && Requisites.Requisites.ContainsKey("SupportPhone") && Requisites.Requisites["SupportPhone"] != null)
                {
                    result = Requisites.Requisites["SupportPhone"];
                    if (result.Contains(Environment.NewLine))
                    {
                        result = result.Replace(Environment.NewLine, ". ");
                    }
                }

                return result;
            }
        }
        internal string AdditionalTextOnCheck
        {
            get
            {
                string result = string.Empty;
                if (Requisites != null && Requisites.Requisites != null
                    && Requisites.Requisites.ContainsKey("AddCheckText") && Requisites.Requisites["AddCheckText"] != null)
                {
                    result = Requisites.Requisites["AddCheckText"];
                }

                return result;
            }
        }
        /// <summary>
        /// Label-value pairs for an information display. AuthData must be set; the other values
        /// fall back to empty strings.
        /// </summary>
        internal Dictionary<string, string> KioskInformation
        {
            get
            {
                return new Dictionary<string, string>
                    {
                        { "Номер терминала:", AuthData.TerminalId.ToString() },
                        { "Адрес установки:", this.TerminalAddress },
                        { "Наименование исполнителя:", this.PerformerName },
                        { "ИНН исполнителя:", this.PerformerITN },
                        { "Контактный телефон:", this.ContactPhone }
                    };
            }
        }

        /// <summary>
        /// int.MinValue signals that the current region could not be read.
        /// </summary>
        internal int CurrentSubject
        {
            get
            {
                try
                {
                    return PaymentBaseWrapper.CurrentSubject;
                }
                catch
                {
                    return int.MinValue;
                }
            }
        }

        internal BackgroundPlayer NormeVoBackgroundPlayer { get; set; }
        internal bool SoundsIsOn
        {
            get
            {
                return this.OtherSettings.SoundsOn;
            }
        }
        /// <summary>
        /// The enum cast never throws for out-of-range numbers. The catch handles absent theme
        /// settings and yields Regional.
        /// </summary>
        internal InterfaceTheme CurrentInterfaceTheme
        {
            get
            {
                try
                {
                    return (InterfaceTheme)this.InterfaceThemeSettings.CurrentInterfaceTheme;
                }
                catch
                {
                    return InterfaceTheme.Regional;
                }
            }
        }
        internal bool NormeVoLotteryEnable
        {
            get
            {
                try
                {
                    return this.InterfaceThemeSettings.NormeVoLotteryEnable;
                }
                catch
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// True only when both lottery flags are set. If the settings cannot be read, the lottery
        /// page is treated as the main page.
        /// </summary>
        internal bool NormeVoIsMainPage
        {
            get
            {
                try
                {
                    return this.InterfaceThemeSettings.NormeVoLotteryEnable && this.InterfaceThemeSettings.NormeVoIsMainPage;
                }
                catch
                {
                    return true;
                }
            }
        }
        internal bool UseHolidayTheme
        {
            get
            {
                try
                {
                    return this.InterfaceThemeSettings.UseHolidayTheme;
                }
                catch
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// Major version plus a two-digit minor: version 3.5 gives "ZenneTro 3.05".
        /// </summary>
        internal string SoftwareVersion
        {
            get
            {
                try
                {
                    Version version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
                    return string.Format("ZenneTro {0}.{1}", version.Major, version.Minor.ToString("00"));
                }
                catch
                {
                    return "Unknown";
                }
            }
        }
        /// <summary>
        /// Environment.TickCount counts milliseconds since system start. Example: 90,061,000 ms
        /// gives 1 day, 1 hour, 1 minute.
        /// </summary>
        internal string WorkTime
        {
            get
            {
                TimeSpan tsUptimeSpan = TimeSpan.FromMilliseconds(Environment.TickCount);
                return string.Format("{0} дней, {1} часов, {2} минут", tsUptimeSpan.Days, tsUptimeSpan.Hours, tsUptimeSpan.Minutes);
            }
        }

        internal Random Randomizer { get; set; }

        internal PayAttemptCounter AttemptCounter { get; set; }
        /// <summary>
        /// Reflects the ThreeNotSendedPayments common status; NetworkThread treats it the same as a
        /// stale ping.
        /// </summary>
        internal bool AccumulatedThreeOrMore
        {
            get
            {
                return StatusWrapper.InCommonStatus(StatusEnum.ThreeNotSendedPayments);
            }
        }
        
        /// <summary>
        /// These page checks inspect the Dependency of the current page type. Anything not
        /// implementing IBasePageType counts as neither page.
        /// </summary>
        internal bool ItsIndexPage
        {
            get
            {
                IBasePageType bt = this.CurrentPageType as IBasePageType;
                if (bt != null && bt.Dependency is IIndexPage)
                {
                    return true;
                }

                return false;
            }
        }
        internal bool ItsEnterMoneyPage
        {
            get
            {
                IBasePageType bt = this.CurrentPageType as IBasePageType;
                if (bt != null && bt.Dependency is IEnterMoneyPage)
                {
                    return true;
                }

                return false;
            }
        }
        internal bool IsFiscalMode
        {
            get
            {
                return StatusWrapper.InCommonStatus(StatusEnum.FiscalMode);
            }
        }

        internal ThreadAndTimers AppThreadAndTimers { get; set; }
        internal DateTimes AppDateTimes { get; set; }
        internal Flags AppFlags { get; set; }

        internal string BillAcceptorFirmware { get; set; }
        /// <summary>
        /// Last answer from the fiscal server, as key=value text. A non-empty value sends the next
        /// payment down the fishing receipt path and feeds AddFiscalData; HandleNewPayment clears
        /// it after each payment.
        /// </summary>
        internal string FiscalServerLastResponse { get; set; }
        /// <summary>
        /// In ordinary mode, null prints a paper receipt, a non-empty address stores an e-mail
        /// check for the farm, and an empty string does neither. It is reset to null after each
        /// payment.
        /// </summary>
        internal string ClientEMail { get; set; }
        internal string NotificationMessage { get; set; }
        /// <summary>
        /// A nonzero value set before HandleNewPayment is reused as the transaction id; zero makes
        /// it draw a new one.
        /// </summary>
        internal long TransactionNumber { get; set; }
        internal string PrinterFirmware { get; set; }
        #endregion

        #region Статические методы и свойства

        /// <summary>
        /// The only way pages are switched. A null value throws inside the setter's own try, so it
        /// is logged and the page stays unchanged. Otherwise the old page gets
        /// BeforeNavigateOnNextPage and Dispose and is kept, disposed, as PreviousPageType. The new
        /// page then runs Inicialize, Navigate and DownloadComplete in that order.
        /// </summary>
        internal IBaseState CurrentPageType
        {
            get
            {
                return this._currentPageType;
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        throw new InvalidOperationException();
                    }
                    if (this._currentPageType != null)
                    {
                        this._currentPageType.BeforeNavigateOnNextPage();
                        this._currentPageType.Dispose();
                    }                    

                    this.PreviousPageType = this._currentPageType;
                    this._currentPageType = value;
                    this._currentPageType.Inicialize();
                    this._currentPageType.Navigate();
                    this._currentPageType.DownloadComplete();
                }
                catch (Exception err)
                {
                    Logs.Trace(err, TraceCategoryEnum.Error);
                }
            }
        }    
        internal IBaseState PreviousPageType { get; set; }    
        internal NavigationWindow NavigationWnd { get; set; }
        internal NotWorkWindow NotWorkWindow { get; set; }
        internal GUIElement ActiveElement { get; set; }
        internal Stack<GUIElement> GUIHistory { get; set; }
        /// <summary>
        /// Static instance created in InitAppObjects; HostNetNamedPipe hosts this same object as
        /// the service.
        /// </summary>
        private static NetNamedPipeServiceClient ServiceClient { get; set; }         
        #endregion

        /// <summary>
        /// Creates the borderless, maximized, topmost navigation window and opens the index page of
        /// the configured theme through CurrentPageType. It then raises this thread's priority to
        /// Highest and applies the out-of-service window if a fatal status is already set.
        /// ShowOrHideNotWorkWindow does nothing while NavigationWnd is null, so the window must
        /// come first.
        /// </summary>
        private void ShowInterface()
        {
            int width, height;
            ScreenHelper.GetNavigationWindowSize(out width, out height);
            
            this.NavigationWnd = new NavigationWindow();
            this.NavigationWnd.WindowState = WindowState.Maximized;
            this.NavigationWnd.Topmost = true;
            this.NavigationWnd.WindowStyle = WindowStyle.None;
            this.NavigationWnd.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.NavigationWnd.ShowsNavigationUI = false;
            this.NavigationWnd.Title = "ZenneTro";
            this.NavigationWnd.Show();

            if (this.CurrentInterfaceTheme == InterfaceTheme.Qiwi)
            {
                this.CurrentPageType = new QiwiIndex(this);
            }
            else
            {
                this.CurrentPageType = new RegionalIndex(this);
            }

            this.SetPriorityForCurrentThread(ThreadPriority.Highest);

            ShowOrHideNotWorkWindow();
        }
        /// <summary>
        /// Left Ctrl opens the admin page of the current theme unless it is already shown. The key
        /// is compared by its enum name.
        /// </summary>
        private void NavigationWnd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.ToString() == "LeftCtrl")
            {
                if (this.CurrentInterfaceTheme == InterfaceTheme.Qiwi)
                {
                    if (!(this.CurrentPageType is QiwiAdmin))
                    {
                        this.CurrentPageType = new QiwiAdmin(this);
                    }
                }
                else
                {
                    if (!(this.CurrentPageType is RegionalAdmin))
                    {
                        this.CurrentPageType = new RegionalAdmin(this);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a window owned by the navigation window while StatusWrapper reports a fatal
        /// status, and closes it otherwise. Status events can call this from any thread, so the
        /// window work is posted to the dispatcher. The null check is repeated there so two queued
        /// calls cannot open two windows.
        /// </summary>
        private void ShowOrHideNotWorkWindow()
        {
            try
            {
                if (this.NavigationWnd != null)
                {
                    if (StatusWrapper.HasFatalStatus)
                    {
                        if (this.NotWorkWindow == null)
                        {
                            this.Dispatcher.BeginInvoke(
                                new ThreadStart(() =>
                                    {
                                        if (this.NotWorkWindow == null)
                                        {
                                            this.NotWorkWindow = new NotWorkWindow { Owner = this.NavigationWnd };
                                            this.NotWorkWindow.Show();
                                            Logs.Trace("NotWorkWindow opened", TraceCategoryEnum.Info);
                                        }
                                    }));
                        }
                    }
                    else if (this.NotWorkWindow != null)
                    {
                        this.Dispatcher.BeginInvoke(
                            new ThreadStart(() =>
                                {
                                    if (this.NotWorkWindow != null)
                                    {
                                        this.NotWorkWindow.Close();
                                        this.NotWorkWindow = null;
                                        Logs.Trace("NotWorkWindow closed", TraceCategoryEnum.Info);
                                    }
                                }));
                    }
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.ShowOrHideNotWorkWindow()", err, TraceCategoryEnum.Error);
            }
        }

        #region Управление программой

        /// <summary>
        /// Starts Configurator.exe from the working directory. Failures are only logged, so callers
        /// go on with their shutdown regardless.
        /// </summary>
        internal void LaunchConfigurator()
        {
            try
            {
                System.Diagnostics.Process configurator = new System.Diagnostics.Process
                    {
                        StartInfo = { FileName = System.IO.Path.Combine(Environment.CurrentDirectory, "Configurator.exe") }
                    };
                if (!configurator.Start())
                {
                    throw new Exception("Configurator.exe не запустился");
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.LaunchConfigurator()", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Shutdown order: release registered objects, kill the satellite, restore the shell hidden
        /// in Launching, then end the WPF application.
        /// </summary>
        internal void StopZenneTro()
        {
            try
            {
                Logs.Message("Выход из программы");
                this.Dispose();
                this.KillSatellite();
                Helpers.System.WindowsTweaker.ShowAll();
                this.Shutdown();
            }
            catch (Exception err)
            {
                Logs.Trace("App.StopZenneTro()", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Deletes the settings files for the chosen type, then exits with the same sequence as
        /// StopZenneTro, without launching the configurator. AuthorizeData removes both the
        /// authorization data and BasicData; HardwareAndNetwork removes both of its files. Deletion
        /// errors are logged and the exit still happens.
        /// </summary>
        internal void DeleteSettings(SettingsType type)
        {
            try
            {
                Logs.Message(string.Format("Удаление {0}", type.GetTypeDescription()));
                try
                {
                    string path = string.Empty;
                    if (type == SettingsType.AuthorizeData)
                    {
                        path = Core.Store.SerializePathHelper.GetPath(typeof(Core.Settings.Custom.Authorization.AuthorizationData));
                        if (System.IO.File.Exists(path))
                        {
                            System.IO.File.Delete(path);
                        }

                        path = Core.Store.SerializePathHelper.GetPath(typeof(BasicData));
                        if (System.IO.File.Exists(path))
                        {
                            System.IO.File.Delete(path);
                        }
                    }

                    if (type == SettingsType.Hardware || type == SettingsType.HardwareAndNetwork)
                    {
                        path = Core.Store.SerializePathHelper.GetPath(typeof(HardwareSettings));
                        if (System.IO.File.Exists(path))
                        {
                            System.IO.File.Delete(path);
                        }
                    }

                    if (type == SettingsType.Network || type == SettingsType.HardwareAndNetwork)
                    {
                        path = Core.Store.SerializePathHelper.GetPath(typeof(NetworkSettings));
                        if (System.IO.File.Exists(path))
                        {
                            System.IO.File.Delete(path);
                        }
                    }
                }
                catch (Exception err)
                {
                    Logs.Trace("App.DeleteSettings() -> deleting", err, TraceCategoryEnum.Error);
                }

                this.Dispose();
                this.KillSatellite();
                Helpers.System.WindowsTweaker.ShowAll();
                this.Shutdown();
            }
            catch (Exception err)
            {
                Logs.Trace("App.DeleteSettings()", err, TraceCategoryEnum.Error);
            }
        }
        #endregion

        #region Именованные каналы и спутник

        /// <summary>
        /// Exposes ServiceClient on the local ClientService pipe endpoint. The four handlers let
        /// the satellite query statuses, ask whether a reboot is allowed, check liveness and
        /// release resources.
        /// </summary>
        private void HostNetNamedPipe()
        {
            try
            {
                ServiceClient.OnDisposeResource += this.ServiceClient_OnDisposeResource;
                ServiceClient.OnGetState += this.ServiceClient_OnGetState;
                ServiceClient.OnMayBeReeboot += this.ServiceClient_OnMayBeReeboot;
                ServiceClient.OnRun += this.ServiceClient_OnRun;

                Uri address = new Uri("net.pipe://localhost/ClientService");
                NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
                Type contract = typeof(INetNamedPipeServiceClient);

                this.ServiceHost = new ServiceHost(ServiceClient);
                this.ServiceHost.AddServiceEndpoint(contract, binding, address);
                this.ServiceHost.Open();
            }
            catch (Exception err)
            {
                Logs.Trace("Ошибка при хосте именованного канала", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Also called from the crash handler, where ServiceHost may never have been opened; hence
        /// the null check and the swallowing catch.
        /// </summary>
        private void CloseNamedPipe()
        {
            try
            {
                if (this.ServiceHost != null)
                {
                    this.ServiceHost.Close();
                }
            }
            catch (Exception err)
            {
                Logs.Trace("Ошибка при закрытии хоста имнованного канала", err, TraceCategoryEnum.Error);
            }
        }

        private void BuildNetNamedPipeFactory()
        {
            try
            {
                EndpointAddress address = new EndpointAddress("net.pipe://localhost/SatelliteService");
                NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
                this.ChannelFactory = new ChannelFactory<INetNamedPipeServiceSatellite>(binding, address);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the channel factory on first use and opens a new channel on every call. It
        /// returns null when either step fails; callers then hit an exception on their first proxy
        /// call and handle it in their own catch.
        /// </summary>
        private INetNamedPipeServiceSatellite GetProxy()
        {
            try
            {
                if (this.ChannelFactory == null)
                {
                    this.BuildNetNamedPipeFactory();
                }

                return this.ChannelFactory.CreateChannel();
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Closes the channel gracefully and aborts it if Close throws; every failure is swallowed.
        /// </summary>
        private void CloseNetNamedProxy(INetNamedPipeServiceSatellite proxy)
        {
            try
            {
                if (proxy != null)
                {
                    ICommunicationObject communicationObject = proxy as ICommunicationObject;
                    try
                    {
                        if (communicationObject != null)
                        {
                            communicationObject.Close();
                        }
                    }
                    catch
                    {
                        communicationObject.Abort();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Liveness probe: true only when the satellite answers YouRun over the pipe. An
        /// unreachable pipe or a null proxy lands in the catch and gives false, and the channel is
        /// closed in every case.
        /// </summary>
        private bool SatelliteIsWorking
        {
            get
            {
                INetNamedPipeServiceSatellite proxy = null;
                try
                {
                    proxy = this.GetProxy();
                    return proxy.YouRun();
                }
                catch
                {
                    return false;
                }
                finally
                {
                    this.CloseNetNamedProxy(proxy);
                }
            }
        }

        /// <summary>
        /// Starts Satellite.exe from the working directory only when the pipe probe fails, then
        /// waits 2 seconds before the constructor goes on to show the interface.
        /// </summary>
        private void StartSatellite()
        {
            try
            {
                if (!this.SatelliteIsWorking)
                {
                    Logs.Message("Запуск Satellite");
                    System.Diagnostics.Process satellite = new System.Diagnostics.Process
                        {
                            StartInfo = { FileName = Environment.CurrentDirectory + "\\Satellite.exe" }
                        };
                    // Arguments starts empty, so this yields " Hello" with a leading space.
                    satellite.StartInfo.Arguments += " Hello";
                    satellite.Start();
                    Logs.Message("Satellite успешно запущен");
                    Thread.Sleep(TimeSpan.FromSeconds(2));
                }
                else
                {
                    Logs.Message("Satellite уже был запущен");
                }
            }
            catch (Exception err)
            {
                Logs.Trace("StartSatellite()", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Kills every process named Satellite, not only one started by this client. The first
        /// failure ends the loop and is logged.
        /// </summary>
        private void KillSatellite()
        {
            try
            {
                System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("Satellite");
                if (processes != null)
                {
                    foreach (System.Diagnostics.Process process in processes)
                    {
                        process.Kill();
                    }
                }
            }
            catch (Exception err)
            {
                Logs.Trace("KillSatellite()", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Sends FromReserv to the satellite; errors are logged and the channel is closed either
        /// way.
        /// </summary>
        internal void SendFromReservCommand()
        {
            INetNamedPipeServiceSatellite proxy = null;
            try
            {
                proxy = this.GetProxy();
                proxy.FromReserv();
            }
            catch (Exception err)
            {
                Logs.Trace("SendFromReservCommand()", err, TraceCategoryEnum.Error);
            }
            finally
            {
                this.CloseNetNamedProxy(proxy);
            }
        }

        /// <summary>
        /// Returns true once the restart request was delivered without error; the satellite carries
        /// out the restart.
        /// </summary>
        internal bool ReStartClient(bool afterUpdate)
        {
            INetNamedPipeServiceSatellite proxy = null;
            try
            {
                proxy = this.GetProxy();
                proxy.RestartMe(afterUpdate);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                this.CloseNetNamedProxy(proxy);
            }
        }
        #endregion

        #region Фоновые команды

        /// <summary>
        /// Builds up to five suggestions for the provider in Prepayment. Up to three come from the
        /// provider's bound services in random order. The rest come from shuffled, enabled
        /// providers of the current region other than this one, then from the most-paid
        /// non-cellular providers. Hidden-group entries and duplicates are not added, and an error
        /// returns whatever was collected.
        /// </summary>
        internal IEnumerable<ProviderElement> GetPopularProviders()
        {
            List<ProviderElement> result = new List<ProviderElement>();

            try
            {
                ProviderElement currentProvider = this.Prepayment.Provider;
                List<string> bindingServices = CategoryWrapper.GetBindingServices(currentProvider);
                if (bindingServices.Count != 0)
                {
                    bindingServices = CollectionHelper<string>.Mix(bindingServices);
                    foreach (string serviceId in bindingServices)
                    {
                        // The bound-services stage stops at three, leaving room for at least two
                        // other suggestions.
                        if (result.Count == 3)
                        {
                            break;
                        }

                        ProviderElement service = GUIModelWrapper.GetProviderById(serviceId);
                        if (service.Provider.IsEnabled && service.Parent.GetId() != "hidden")
                        {
                            result.Add(service);
                        }
                    }
                }

                if (result.Count < 5)
                {
                    List<ProviderElement> popular = GUIModelWrapper.GetProvidersByRegion(this.CurrentSubject).Where(x => x.Provider.IsEnabled && x.Provider.ProviderId != currentProvider.Provider.ProviderId).ToList();
                    popular = CollectionHelper<ProviderElement>.Mix(popular);
                    if (popular.Count != 0)
                    {
                        foreach (ProviderElement serviceFromPopularList in popular)
                        {
                            if (result.Count == 5 || serviceFromPopularList.Parent.GetId() == "hidden")
                            {
                                break;
                            }

                            if (!result.Contains(serviceFromPopularList))
                            {
                                result.Add(serviceFromPopularList);
                            }
                        }
                    }
                }
                
                if (result.Count < 5)
                {
                    foreach (string serviceId in PaymentBaseWrapper.GetMostPaidProviders())
                    {
                        if (result.Count == 5)
                        {
                            break;
                        }

                        ProviderElement service = GUIModelWrapper.GetProviderById(serviceId);
                        if (service.Provider.IsEnabled && service.Parent.GetId() != "hidden")
                        {
                            if (!GUIModel.Helpers.ProviderHelper.IsCellular(service.Provider))
                            {
                                if (!result.Contains(service))
                                {
                                    result.Add(service);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.GetPopularProviders()", err, TraceCategoryEnum.Error);
            }

            return result;
        }

        /// <summary>
        /// Switches to the admin page on the dispatcher, so device event handlers can call it.
        /// Refused while money entry is on screen.
        /// </summary>
        internal void ShowAdminMenu()
        {
            if (!this.ItsEnterMoneyPage)
            {
                Logs.Message("Вход в меню администратора");
                this.Dispatcher.BeginInvoke(
                    new ThreadStart(() =>
                        {
                            if (this.CurrentInterfaceTheme == InterfaceTheme.Qiwi)
                            {
                                this.CurrentPageType = new QiwiAdmin(this);
                            }
                            else
                            {
                                this.CurrentPageType = new RegionalAdmin(this);
                            }
                        }));
            }
        }

        /// <summary>
        /// Runs a software update, one at a time, guarded by UpdateThreadIsExecuting, and keeps the
        /// Updating status raised meanwhile. The update source comes from the web service and is
        /// null when that call fails; it is passed to Updater either way. The satellite restarts
        /// the client only after a successful update with actualVersion true.
        /// </summary>
        internal void UpdateMethod()
        {
            if (this.AppFlags.UpdateThreadIsExecuting)
            {
                return;
            }

            this.AppFlags.UpdateThreadIsExecuting = true;

            try
            {
                StatusWrapper.SetCommonStatus(StatusEnum.Updating);
                SignatureConfiguration signature = this.GetConfig();

                if (signature != null && !string.IsNullOrEmpty(signature.Directory))
                {
                    Logs.Message(string.Format("Директория «{0}» выбрана для обновления", signature.Directory));
                }
                else
                {
                    Logs.Message("Директория для обновления не была получена");
                }

                bool actualVersion;
                Updater updater = new Updater(signature);
                if (updater.Update(out actualVersion))
                {
                    if (actualVersion)
                    {
                        this.ReStartClient(true);
                    }
                }
                else
                {
                    Logs.Message("Обновление завершено с ошибкой");
                }                
            }
            catch (Exception err)
            {
                Logs.Trace("App.UpdateMethod()", err, TraceCategoryEnum.Error);
            }
            finally
            {             
                StatusWrapper.ClearCommonStatus(StatusEnum.Updating);
                this.AppFlags.UpdateThreadIsExecuting = false;
            }
        }

        /// <summary>
        /// Downloads the banner files named in Banners. On success it prepares them into
        /// TempDirectory keyed by place number, saves Banners with NeedCopy set and queues a
        /// restart. On the next start, LoadSettings sees NeedCopy and moves the files into the
        /// banner folder.
        /// </summary>
        internal void UpdateAdvMethod()
        {
            if (this.AppFlags.AdvUpdateThreadIsExecuting)
            {
                return;
            }

            this.AppFlags.AdvUpdateThreadIsExecuting = true;

            try
            {                                
                SignatureConfiguration signature = SignatureConfiguration.GetAdvertise();                
                List<string> list = new List<string>();
                foreach (Core.Settings.Custom.Banners.AdvertisingPlace place in this.Banners.Banners)
                {
                    list.Add(place.FileName);
                }

                Updater updater = new Updater(signature);
                if (updater.UpdateAdv(list))
                {                                        
                    Dictionary<int, string> banners = new Dictionary<int, string>();
                    foreach (Core.Settings.Custom.Banners.AdvertisingPlace place in this.Banners.Banners)
                    {
                        // Dictionary.Add throws on a repeated place, which aborts the whole banner
                        // update through the catch.
                        banners.Add((int)place.Place, place.FileName);
                    }
                    new GUIModel.Advertising.AdvertisingBuilder().PrepareBanners(TempDirectory, banners);
                    this.Banners.NeedCopy = true;
                    Core.Store.Serializer<Core.Settings.Custom.Banners.BannersSettings>.Instance = this.Banners;
                    Core.Store.Serializer<Core.Settings.Custom.Banners.BannersSettings>.Serialize();
                                        
                    Logs.Message("Конвертирование баннеров завершено");
                    Logs.Message("Оставляем задание спутнику на перезапуск клиента");                    
                    CommandController.AddCommand(Command.Restart);
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.UpdateAdvMethod()", err, TraceCategoryEnum.Error);
            }
            finally
            {                 
                this.AppFlags.AdvUpdateThreadIsExecuting = false;
            }
        }

        /// <summary>
        /// Any failure yields null, which UpdateMethod logs as no directory received.
        /// </summary>
        private SignatureConfiguration GetConfig()
        {
            try
            {
                return this.WebService.ConfigUpdate(this.AuthData.TerminalId);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps a modem link alive and does nothing for local-network connections. Each run
        /// decides whether the modem needs a reset, sends pending SMS, performs the reset and
        /// diagnostics if needed, and dials when the modem network is unavailable. Callers are the
        /// 60-second timer, the disconnect handler and the firmware download.
        /// NetworkThreadIsExecuting makes overlapping calls return at once.
        /// </summary>
        internal void NetworkThread(object obj)
        {
            if (this.AppFlags.NetworkThreadIsExecuting)
            {
                return;
            }

            this.AppFlags.NetworkThreadIsExecuting = true;
            // Lowers this pool thread's priority, so the long waits and modem calls below run at
            // Lowest.
            this.SetPriorityForCurrentThread(ThreadPriority.Lowest);

            // With a local network connection, the timer is disposed and the method returns before
            // the try. The busy flag therefore stays set, and every later call, including one from
            // a disconnect, returns at the first check.
            if (NetworkSettings.ConnectionType == ConnectionTypeEnum.LocalNetwork)
            {
                if (this.AppThreadAndTimers.NetworkThreadTimer != null)
                {
                    this.AppThreadAndTimers.NetworkThreadTimer.Dispose();
                }
                
                return;
            }

            try
            {
                // Only later runs clear ResetIsNeed at the start; the first run keeps whatever was
                // set before it.
                if (this.AppFlags.NetworkThreadIsFirstCall)
                {
                    this.AppFlags.NetworkThreadIsFirstCall = false;
                }
                else
                {
                    RebootController.ResetIsNeed = false;
                }

                // The monitoring window defaults to 10 minutes. An enabled watchdog with valid
                // settings replaces it with its modem reset interval.
                int monitoringInterval = 10;
                if (this.WatchDog != null && this.WatchDogSettings != null && this.WatchDogSettings.IsValid && this.WatchDogSettings.IsTurnedOn)
                {
                    monitoringInterval = this.WatchDogSettings.ResetModemMinutes;
                }

                // проверяем пинг: накопилось 3 и более ошибок или нет доступа к серверу дольше интервала мониторинга
                if (AccumulatedThreeOrMore || DateTime.Now.Subtract(this.AppDateTimes.LastPingTime) > TimeSpan.FromMinutes(monitoringInterval))
                {
                    // перезагрузка
                    if (DateTime.Now.Subtract(this.AppDateTimes.LaunchTime) > TimeSpan.FromMinutes(monitoringInterval - 2 > 2 ? monitoringInterval - 2 : 2))
                    {
                        // A reset is requested only once uptime exceeds the window minus two
                        // minutes, with a floor of two. A window of 10 gives 8 minutes; a window
                        // of 3 gives 2. This prevents a reset from a stale ping right after
                        // launch.
                        RebootController.ResetIsNeed = true;
                    }
                }

                // A reset request left by a disconnect or a failed dial is turned into a reset in
                // this run and then cleared.
                if (RebootController.ResetTaskFlag)
                {
                    RebootController.ResetTaskFlag = false;
                    RebootController.ResetIsNeed = true;
                }

                // Pending notification text goes by SMS to every configured number, after open
                // connections are closed. The text is cleared only on success, so a failed send is
                // retried on the next run.
                if (!string.IsNullOrEmpty(this.NotificationMessage))
                {
                    Logs.Message("Необходимо выполнить рассылку SMS-оповещений");
                    // на всякий случай рвем соединения
                    this.CloseConnections();
                    // выполняем sms-оповещение                    
                    if (ModemWrapper.SendSMS(this.NotificationMessage, this.SMSSettings.PhoneNumbers.ToArray()))
                    {
                        this.NotificationMessage = string.Empty;
                        Logs.Message("Отправка SMS-оповещений успешно выполнена");
                    }
                    else
                    {
                        Logs.Message("Отправка SMS-оповещений не выполнена из-за ошибки");
                    }
                }

                // The reset pass tests the modem port once per process, checks the modem and
                // resets it if needed, then power-cycles it. It identifies the modem once and
                // checks network registration. It then logs cell and signal data, identifies the
                // SIM provider and balance, and applies the access point string once. ResetIsNeed
                // is cleared in finally whatever happens.
                if (RebootController.ResetIsNeed)
                {
                    try
                    {
                        // на всякий случай рвем соединения 
                        Logs.Message("Необходимо выполнить перезагрузку модема...");
                        this.CloseConnections();
                        
                        // The port test runs only on the first reset since startup. If the port is
                        // still unavailable after a 10-second retry, the watchdog, when present,
                        // resets the modem.
                        if (!AppFlags.ModemPortIsTested)
                        {
                            AppFlags.ModemPortIsTested = true;
                            Logs.Message("Проверяем порт модема...");
                            if (ModemWrapper.CheckPort(NetworkSettings.ModemPort))
                            {
                                Logs.Message("Доступ к порту есть");
                            }
                            else
                            {
                                Logs.Message("Порт недоступен!");
                                Thread.Sleep(TimeSpan.FromSeconds(10));
                                Logs.Message("Проверяем порт модема (повторная попытка)...");
                                if (ModemWrapper.CheckPort(NetworkSettings.ModemPort))
                                {
                                    Logs.Message("Доступ к порту есть");
                                }
                                else
                                {
                                    Logs.Message("Порт недоступен!");
                                    if (WatchDog != null)
                                    {
                                        Logs.Message("Сторожевой таймер: перезагружаем модем.");
                                        WatchDog.ResetModem();
                                    }

                                    Thread.Sleep(TimeSpan.FromSeconds(10));
                                }
                            }
                        }
                        
                        // выполняем проверку модема
                        Logs.Message("Проверка связи с модемом...");
                        // A modem that does not answer the ping gets one reset and a 30-second
                        // wait. If it is still silent, the watchdog resets it, or the failure is
                        // only logged.
                        if (ModemWrapper.Ping())
                        {
                            Logs.Message("Связь с модемом есть");
                        }
                        else
                        {
                            ModemWrapper.Reset();
                            Thread.Sleep(TimeSpan.FromSeconds(30));
                            if (ModemWrapper.Ping())
                            {
                                Logs.Message("Связь с модемом есть");
                            }
                            else if (WatchDog != null)
                            {
                                Logs.Message("Сторожевой таймер: перезагружаем модем.");
                                WatchDog.ResetModem();
                            }
                            else
                            {
                                Logs.Message("Модем не отвечает!");
                            }
                        }

                        Logs.Message("Выключение/включение модема...");
                        // The power cycle happens on every reset pass, even after a successful
                        // ping above, and is followed by a fixed 30-second wait.
                        bool modemResetResult = ModemWrapper.Reset();
                        Thread.Sleep(TimeSpan.FromSeconds(30));
                        Logs.Message(modemResetResult ? "Модем перезагружен" : "Состояние модема неизвестно");
                        
                        // Identification is tried until it succeeds once, with one retry after 10
                        // seconds per pass. The name reported by ItsYou replaces the Modem entry
                        // in DeviceNames whether or not identification succeeded.
                        if (!AppFlags.ModemIsIdentified)
                        {
                            string modem = "Empty Modem";
                            Logs.Message("Пытаемся идентифицировать модем...");
                            bool itsModem = ModemWrapper.ItsYou(out modem);                                                        
                            if (!itsModem)
                            {
                                Thread.Sleep(TimeSpan.FromSeconds(10));
                                itsModem = ModemWrapper.ItsYou(out modem);
                            }

                            if (itsModem)
                            {
                                Logs.Message("Модем успешно идентифицирован");
                                AppFlags.ModemIsIdentified = true;
                            }
                            else if (WatchDog != null)
                            {
                                Logs.Message("Сторожевой таймер: перезагружаем модем.");
                                WatchDog.ResetModem();
                            }
                            else
                            {
                                Logs.Message("Модем не отвечает!");                                
                                Logs.Trace(string.Format("Modem it's you: {0}", ModemWrapper.LastAnswer), TraceCategoryEnum.Error);
                            }

                            this.DeviceNames[DeviceType.Modem] = modem;
                        }

                        // выполняем регистрацию в сети
                        Logs.Message("Проверяем регистрацию в сети...");
                        var gsmstate = ModemWrapper.GetGSMState();
                        Logs.Message(gsmstate.GetTypeDescription());
                        // Locking gets a second check after 30 seconds. If that fails, the modem
                        // is reset and checked a third time after 60 seconds. EmergencyOnly is
                        // re-read after 2 seconds; other states are only logged above.
                        switch (gsmstate)
                        {
                            case GSMStateEnum.Locking:
                                Thread.Sleep(TimeSpan.FromSeconds(30));
                                Logs.Message("Проверяем регистрацию в сети (повторно)...");
                                gsmstate = ModemWrapper.GetGSMState();
                                if (gsmstate == GSMStateEnum.Registered)
                                {
                                    Logs.Message(gsmstate.GetTypeDescription());
                                }
                                else
                                {
                                    Logs.Message("Неуспешно");
                                    Logs.Trace(string.Format("Modem GetGSMState: {0}", ModemWrapper.LastAnswer), TraceCategoryEnum.Error);
                                    ModemWrapper.Reset();
                                    Logs.Message("Перезагрузка модема...");
                                    Thread.Sleep(TimeSpan.FromSeconds(60));
                                    Logs.Message("Проверяем регистрацию в сети...");
                                    gsmstate = ModemWrapper.GetGSMState();
                                    if (gsmstate == GSMStateEnum.Registered)
                                    {
                                        Logs.Message(gsmstate.GetTypeDescription());
                                    }
                                    else
                                    {
                                        Logs.Message("Неуспешно");
                                        Logs.Message("Модем не может зарегистрироваться в сети. Проверьте модем и сим-карту.");
                                        Logs.Trace(string.Format("Modem network list: {0}", ModemWrapper.GetNetworks()), TraceCategoryEnum.Error);
                                    }
                                }
                                break;
                            case GSMStateEnum.EmergencyOnly:
                                Thread.Sleep(TimeSpan.FromSeconds(2) );
                                gsmstate = ModemWrapper.GetGSMState();
                                if (gsmstate == GSMStateEnum.EmergencyOnly)
                                {
                                    Logs.Message(gsmstate.GetTypeDescription());
                                }
                                break;
                        }

                        // выводим параметры GSM передатчика
                        long cellId, gsmChannel, gsmLAC, gsmMCC, gsmMNC;
                        // The out values are assigned whatever the result, and gsmMNC is used
                        // below as a fallback for the SIM provider.
                        if (ModemWrapper.GetCellInformation(out cellId, out gsmChannel, out gsmLAC, out gsmMCC, out gsmMNC))
                        {
                            Logs.Message(string.Format("Параметры GSM передатчика: CellID {0}, Channel {1}, LAC {2}, MCC {3}, MNC {4}", cellId, gsmChannel, gsmLAC, gsmMCC, gsmMNC));
                            Thread.Sleep(TimeSpan.FromSeconds(1));
                        }

                        // выполняем проверку уровня сигнала
                        Logs.Message("Проверяем уровень сигнала...");
                        double signalValue;
                        // SignalLevel keeps the last measured category for other parts of the
                        // client; Undefined also logs the raw modem answer.
                        this.SignalLevel = ModemWrapper.GetSignalLevel(out signalValue);
                        Logs.Message(this.SignalLevel == SignalLevelEnum.Undefined ? "Не удалось определить уровень сигнала" : string.Format("Уровень сигнала: {0}%", signalValue));
                        if (this.SignalLevel == SignalLevelEnum.Undefined)
                        {
                            Logs.Trace(string.Format("Modem GetSignalLevel: {0}", ModemWrapper.LastAnswer), TraceCategoryEnum.Error);
                        }
                        
                        // проверяем, не идентифицирована ли сим-карта и не определилась ли она
                        if (!AppFlags.SIMCardIsIdentified)
                        {                            
                            // выполняем определение провайдера сим-карты
                            Logs.Message("Определяем провайдера SIM-карты...");
                            // The SIM counts as identified when the provider enum is recognized.
                            // It also counts when the modem reports a provider name while
                            // registered or roaming; then the enum may stay Undefined unless the
                            // MNC fallback below maps it.
                            this.SIMCardProvider = ModemWrapper.GetProvider();
                            if (this.SIMCardProvider == CellularProviderEnum.Undefined)
                            {
                                Logs.Message("Не удалось определить провайдера SIM-карты");
                                Logs.Trace(string.Format("Modem GetProvider: {0}", ModemWrapper.LastAnswer), TraceCategoryEnum.Error);

                                if (!string.IsNullOrEmpty(ModemWrapper.ProviderName))
                                {
                                    if (gsmstate == GSMStateEnum.Registered || gsmstate == GSMStateEnum.Roaming)
                                    {
                                        this.AppFlags.SIMCardIsIdentified = true;
                                    }
                                }
                                
                                // если ничего не получили, то пытаемся определить по MNC
                                if (gsmMNC != 0)
                                {
                                    Logs.Message("Задаем провайдера по Mobile Network Code...");
                                    // Only four mobile network codes are mapped, to the provider
                                    // values named in the log texts. Any other nonzero code leaves
                                    // the provider Undefined.
                                    switch (gsmMNC)
                                    {
                                        case 1:
                                            Logs.Message("Задан провайдер сим-карты: МТС");
                                            this.SIMCardProvider = CellularProviderEnum.MTS;
                                            break;
                                        case 2:
                                            Logs.Message("Задан провайдер сим-карты: Мегафон");
                                            this.SIMCardProvider = CellularProviderEnum.Megafon;
                                            break;
                                        case 99:
                                            Logs.Message("Задан провайдер сим-карты: Билайн");
                                            this.SIMCardProvider = CellularProviderEnum.Beeline;
                                            break;
                                        case 20:
                                            Logs.Message("Задан провайдер сим-карты: TEЛE2");
                                            this.SIMCardProvider = CellularProviderEnum.Tele2;
                                            break;
                                        default:
                                            Logs.Message("Неизвестный Mobile Network Code. Провайдер не задан");
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                this.AppFlags.SIMCardIsIdentified = true;
                                Logs.Message("Провайдер SIM-карты определен: " + this.SIMCardProvider.GetTypeDescription());                                
                            }
                        }

                        // если поставщик определен, то 
                        if (this.SIMCardProvider != CellularProviderEnum.Undefined)
                        {
                            // пытаемся получить ее баланс
                            Logs.Message("Попытка определить баланс SIM-карты...");
                            // The USSD request number depends on the provider, and BalanceWrapper
                            // parses the answer per provider. Its decimal.MinValue means no
                            // balance was found. Both that case and an empty answer store -1000,
                            // the unknown marker.
                            string number = BalanceRequestRepository.GetBalanceRequestNumber(this.SIMCardProvider);
                            Logs.Message(string.Format("Посылка запроса на номер {0}...", number));
                            string answer = ModemWrapper.USSD(number);
                            if (!string.IsNullOrEmpty(answer))
                            {
                                decimal balance = new BalanceWrapper(this.SIMCardProvider, answer).Balance;
                                Logs.Message(balance != decimal.MinValue ? string.Format("Баланс SIM-карты: {0}", balance) : "Не удалось определить баланс SIM-карты");
                                if (balance == decimal.MinValue)
                                {
                                    this.SIMCardBalance = new decimal(-1000);
                                    Logs.Trace(string.Format("Modem USSD: {0}", answer), TraceCategoryEnum.Error);
                                }
                                else
                                {
                                    this.SIMCardBalance = balance;
                                }
                            }
                            else
                            {
                                this.SIMCardBalance = new decimal(-1000);
                                Logs.Message("Невозможно определить баланс SIM-карты");
                            }                                                    
                        }
                        
                        // применяем строку инициализации: заданную пользователем или стандартную для провайдера SIM-карты
                        if (!AppFlags.APNIsInstalled)
                        {
                            // The access point string is written to the registry once per process.
                            // A user-defined value wins unless it contains "***", which leaves the
                            // modem string alone. With no user value the provider's standard
                            // string is used, and nothing happens while the provider is unknown.
                            // APNIsInstalled is set only on success, so failures retry on the next
                            // reset pass.
                            if (!string.IsNullOrEmpty(NetworkSettings.AccessPointName))
                            {
                                // при определенной строке инициализации, заданной пользователем и не равной *** кладем ее в реестр
                                if (!NetworkSettings.AccessPointName.Contains("***"))
                                {
                                    Logs.Message(string.Format("Применение пользовательской строки инициализации модема: {0}", NetworkSettings.AccessPointName));
                                    if (RegistryHelper.SetAPNString(NetworkSettings.AccessPointName, ConnectionWrapper.GetDeviceName(NetworkSettings.ConnectionName)))
                                    {
                                        Logs.Message("Строка инициализации успешно задана");
                                        this.AppFlags.APNIsInstalled = true;
                                    }
                                    else
                                    {
                                        Logs.Message("Ошибка при задании строки инициализации!");
                                    }
                                }
                                else
                                {
                                    Logs.Message("Строка инициализации модема не задается");
                                }
                            }
                            else
                            {
                                if (this.SIMCardProvider != CellularProviderEnum.Undefined)
                                {
                                    string apn = APNRepository.GetAPNString(this.SIMCardProvider);
                                    Logs.Message(string.Format("Применение стандартной строки инициализации модема: {0}", apn));
                                    if (RegistryHelper.SetAPNString(apn, ConnectionWrapper.GetDeviceName(NetworkSettings.ConnectionName)))
                                    {
                                        Logs.Message("Строка инициализации успешно задана");
                                        this.AppFlags.APNIsInstalled = true;
                                    }
                                    else
                                    {
                                        Logs.Message("Ошибка при задании строки инициализации!");
                                    }
                                }
                            }
                        }                        
                    }
                    catch (Exception err)
                    {
                        Logs.Trace(err, TraceCategoryEnum.Error);
                    }
                    finally
                    {
                        // Cleared even after an exception. A failed pass is not repeated unless a
                        // new request or a stale ping sets the flag again.
                        RebootController.ResetIsNeed = false;
                    }
                }

                // проверяем соединение
                if (!ConnectionWrapper.ModemNetworkIsAvailable)
                {                    
                    // Up to three dial attempts. A RasException keeps only the last error code,
                    // while a false return without an exception leaves the code at 0.
                    Logs.Message("Попытка установить соединение по модему...");
                    bool result = false;
                    int errorCode = 0;
                    try
                    {
                        result = ConnectionWrapper.Dial(NetworkSettings.ConnectionName);
                    }
                    catch (DotRas.RasException err)
                    {
                        Logs.Message("Соединение не установлено.");
                        Logs.Message("Ошибка №" + err.ErrorCode + ". " + err.Message);
                        errorCode = err.ErrorCode;
                    }

                    if (!result)
                    {
                        try
                        {
                            Logs.Message("Повторный дозвон...");
                            result = ConnectionWrapper.Dial(NetworkSettings.ConnectionName);
                        }
                        catch (DotRas.RasException err)
                        {
                            Logs.Message("Соединение не установлено.");
                            Logs.Message("Ошибка №" + err.ErrorCode + ". " + err.Message);
                            errorCode = err.ErrorCode;
                        }
                    }

                    if (!result)
                    {
                        try
                        {
                            Logs.Message("Повторный дозвон...");
                            result = ConnectionWrapper.Dial(NetworkSettings.ConnectionName);
                        }
                        catch (DotRas.RasException err)
                        {
                            Logs.Message("Соединение не установлено.");
                            Logs.Message("Ошибка №" + err.ErrorCode + ". " + err.Message);
                            errorCode = err.ErrorCode;
                        }
                    }

                    if (result)
                    {
                        Logs.Message("Соединение установлено. Проверка связи...");
                        if (ConnectionWrapper.TestConnection)
                        {
                            Logs.Message("Связь проверена.");
                            // A verified connection withdraws any pending modem reset request.
                            if (RebootController.ResetTaskFlag)
                            {
                                Logs.Message("Снимаем заявку на перезагрузку модема");
                                RebootController.ResetTaskFlag = false;
                            }
                        }
                        else
                        {
                            Logs.Message("Не удалось проверить связь... Возможно соединение непригодно для работы");
                        }                                
                    }
                    else
                    {
                        // Certain RAS error codes leave a reset request for the next run, and 756
                        // instead closes the existing connections. Other codes are only logged.
                        switch (errorCode)
                        {
                            case 619:
                            case 633:
                            case 692:
                            case 797:
                            case 777:
                                Logs.Message("Оставляем задание на перезапуск модема");
                                RebootController.ResetTaskFlag = true;
                                break;
                        }
                        
                        if (errorCode == 756)
                        {
                            Logs.Message("Соединение уже используется! Разрываем его...");
                            ConnectionWrapper.CloseActiveConnections();
                        }

                        Logs.Message("Не удалось установить соединение.");
                    }
                }                                
            }
            catch (Exception err)
            {
                Logs.Trace("App.NetworkThread()", err, TraceCategoryEnum.Error);
            }
            finally
            {
                this.AppFlags.NetworkThreadIsExecuting = false;
            }
        }

        /// <summary>
        /// One-shot connectivity check guarded by its own flag; it only logs the result.
        /// </summary>
        internal void TestNetwork()
        {
            if (this.AppFlags.TestNetworkIsExecuting)
            {
                return;
            }

            this.AppFlags.TestNetworkIsExecuting = true;

            try
            {
                Logs.Message("Идет проверка связи...");
                string answer = ConnectionWrapper.TestConnection ? "Связь с Интернет есть." : "Связи с Интернет нет";
                Logs.Message("Проверка связи завершена. " + answer);
            }
            catch (Exception err)
            {
                Logs.Trace("App.TestNetwork()", err, TraceCategoryEnum.Error);
            }
            finally
            {
                this.AppFlags.TestNetworkIsExecuting = false;
            }
        }

        /// <summary>
        /// Tries the normal close first. If connections remain after a 10-second wait, it uses the
        /// alternative close with another 10-second wait. Called before the modem is used directly
        /// for SMS or a reset.
        /// </summary>
        private void CloseConnections()
        {
            if (ConnectionWrapper.ActiveConnectionsExists)
            {
                Logs.Message("Найдены активные соединения с интернет. Разрыв соединений...");
                if (ConnectionWrapper.CloseActiveConnections())
                {
                    Logs.Message("Активные соединения с интернет закрыты");                    
                    Thread.Sleep(TimeSpan.FromSeconds(10));
                }

                if (ConnectionWrapper.ActiveConnectionsExists)
                {
                    Logs.Message("Не удалось закрыть соединения. Повторная попытка...");                    
                    ConnectionWrapper.CloseActiveConnections2();
                    Thread.Sleep(TimeSpan.FromSeconds(10));
                }
            }
        }
        #endregion

        /// <summary>
        /// Device toggles do nothing when the device object is absent.
        /// </summary>
        internal void ActivateBillAcceptor()
        {
            if (this.BillAcceptor != null)
            {
                this.BillAcceptor.Activate();
            }
        }

        internal void DeactivateBillAcceptor()
        {
            if (this.BillAcceptor != null)
            {
                this.BillAcceptor.Deactivate();
            }
        }

        /// <summary>
        /// The coin acceptor is deactivated only when it reports working; errors are logged.
        /// </summary>
        internal void DeactivateCoinAcceptor()
        {
            try
            {
                if (this.CoinAcceptor != null && this.CoinAcceptor.IsWorking)
                {
                    this.CoinAcceptor.Deactivate();
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.DeactivateCoinAcceptor()", err, TraceCategoryEnum.Error);
            }
        }

        #region Смарт карта

        /// <summary>
        /// Starts card acceptance for the given sum; does nothing without a card device.
        /// </summary>
        internal void ActivateCashless(int paymentSum)
        {
            try
            {
                if (this.Cashless != null)
                {
                    this.Cashless.StartAccept(paymentSum);
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.ActivateCashless()", err, TraceCategoryEnum.Error);
            }
        }

        internal void DeactivateCashless()
        {
            try
            {
                if (this.Cashless != null)
                {
                    this.Cashless.StopAccept();
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.DeactivateCashless()", err, TraceCategoryEnum.Error);
            }
        }
        #endregion

        #region Валидатор

        /// <summary>
        /// Downloads, unpacks and applies the validator firmware named by the pending parametrized
        /// task. The task is cleared as soon as its name is read, so later failures are not retried
        /// automatically. The download gets two attempts of up to 10 minutes each, with a
        /// NetworkThread run and a 2-minute wait between them. The archive is deleted after
        /// unpacking, and flashing runs on another thread.
        /// </summary>
        internal void LoadValidatorFirmwareMethod()
        {
            if (this.AppFlags.LoadValidatorFirmwareThreadIsExecuting)
            {
                return;
            }

            this.AppFlags.LoadValidatorFirmwareThreadIsExecuting = true;

            try
            {
                if (ParametrizedTaskController.InTask(ParametrizedTask.ValidatorFirmwareUpdate))
                {
                    Logs.Message("Запуск обновления прошивки купюроприемника");                    
                    // The archive name is the task's firmware parameter plus .zip: parameter "v17"
                    // gives "v17.zip".
                    string archiveFileName = ParametrizedTaskController.GetTask(ParametrizedTask.ValidatorFirmwareUpdate).Parameters["firmware"] + ".zip";
                    ParametrizedTaskController.ClearTask(ParametrizedTask.ValidatorFirmwareUpdate);
                    // FTP login, password and host come from the application config file, not from
                    // the task.
                    string user = System.Configuration.ConfigurationManager.AppSettings["ValidatorFirmwareFtpLogin"];
                    string password = System.Configuration.ConfigurationManager.AppSettings["ValidatorFirmwareFtpPassword"];
                    string serverIP = System.Configuration.ConfigurationManager.AppSettings["ValidatorFirmwareFtpAddress"];
                    string serverDir = "Firmware";

                    // удаляем старый файл прошивки (если остался)
                    try
                    {
                        if (System.IO.File.Exists(System.IO.Path.Combine(ArchiveDirectory, archiveFileName)))
                        {
                            System.IO.File.Delete(System.IO.Path.Combine(ArchiveDirectory, archiveFileName));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logs.Trace("LoadValidatorFirmwareMethod", ex, TraceCategoryEnum.Error);
                    }

                    // грузим  файл с FTP
                    bool firmwareFileIsDownload = false;
                    try
                    {
                        using (var ftpWrapper = new global::Update.Logic.FTPClientWrapper(serverIP, user, password))
                        {
                            ftpWrapper.OpenPassive();
                            ftpWrapper.ChangeDirectory(serverDir);
                            // ждем 10 минут закачки, не более

                            if (!new Action<string, string>(ftpWrapper.GetFile).BeginInvoke(archiveFileName, System.IO.Path.Combine(this.ArchiveDirectory, archiveFileName), null, null).AsyncWaitHandle.WaitOne(TimeSpan.FromMinutes(10), false))
                            {
                                // Waiting longer than 10 minutes is treated as a failed download,
                                // which sends control to the retry path below.
                                throw new global::Update.Exceptions.FTPException(DownloadResult.DownloadIsInterrupted);
                            }

                            firmwareFileIsDownload = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logs.Trace("LoadValidatorFirmwareMethod 2", ex, TraceCategoryEnum.Error);                        
                        // пробуем поднять модем и закачать снова
                        new Action<object>(this.NetworkThread).BeginInvoke(this, null, null);
                        // Gives the network run time to redial before the second download attempt.
                        System.Threading.Thread.Sleep(TimeSpan.FromMinutes(2));
                        try
                        {
                            using (var ftpWrapper = new global::Update.Logic.FTPClientWrapper(serverIP, user, password))
                            {
                                ftpWrapper.OpenPassive();
                                ftpWrapper.ChangeDirectory(serverDir);
                                // ждем 10 минут закачки, не более
                                if (!new Action<string, string>(ftpWrapper.GetFile).BeginInvoke(archiveFileName, System.IO.Path.Combine(this.ArchiveDirectory, archiveFileName), null, null).AsyncWaitHandle.WaitOne(TimeSpan.FromMinutes(10), false))
                                {
                                    throw new global::Update.Exceptions.FTPException(DownloadResult.DownloadIsInterrupted);
                                }

                                firmwareFileIsDownload = true;
                            }
                        }
                        catch (Exception ex2)
                        {
                            Logs.Trace("LoadValidatorFirmwareMethod 3", ex2, TraceCategoryEnum.Error);                            
                        }
                    }
                                                            
                    if (firmwareFileIsDownload)
                    {
                        Logs.Message("Прошивка успешно загружена");
                        
                        // на всякий случай
                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(10));

                        try
                        {
                            // распаковываем                            
                            if (global::Helpers.Helpers.ZipWrapper.Extract(System.IO.Path.Combine(this.ArchiveDirectory, archiveFileName), System.IO.Path.GetTempPath()))
                            {
                                Logs.Message(string.Format("Архив {0} успешно распакован", archiveFileName));
                                // The unpacked file is taken to be the archive name with zip
                                // replaced by ssf, in the system temp folder: "v17.zip" becomes
                                // "v17.ssf". Replace acts on every "zip" in the name.
                                string firmwareFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), archiveFileName.Replace("zip", "ssf"));
                                // обновляем
                                new Action<string>(UpdateValidatorFirmware).BeginInvoke(firmwareFilePath, null, null);
                            }
                            else
                            {
                                Logs.Message(string.Format("Ошибка при распаковке архива {0}", archiveFileName));
                            }
                        }
                        catch (Exception ex)
                        {
                            Logs.Trace("LoadValidatorFirmwareMethod 4", ex, TraceCategoryEnum.Error);
                        }
                        finally
                        {
                            try
                            {
                                // на всякий случай
                                System.Threading.Thread.Sleep(2000);
                                Logs.Message("Удаляем закачанный архив с файлом прошивки");
                                // удаляем сам архив с записью
                                System.IO.File.Delete(System.IO.Path.Combine(this.ArchiveDirectory, archiveFileName));
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        Logs.Message("Прошивка купюроприемника не была загружена");
                    }
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadValidatorFirmwareMethod()", err, TraceCategoryEnum.Error);
            }
            finally
            {
               this.AppFlags.LoadValidatorFirmwareThreadIsExecuting = false;
            }
        }

        /// <summary>
        /// Flashes only a CCNet bill acceptor; other models are left alone. It waits in 5-second
        /// steps until the money-entry page is gone and raises BillAcceptorFirmwareUpdate
        /// meanwhile. A restart is requested only when the device reports a successful download.
        /// The status is cleared in finally in every case.
        /// </summary>
        private void UpdateValidatorFirmware(string path)
        {
            try
            {
                // на всякий случай :)
                System.Threading.Thread.Sleep(2000);

                if (this.BillAcceptor != null && this.BillAcceptor.BillAcceptorType == BillAcceptorModel.CCNet)
                {                   
                    while (this.ItsEnterMoneyPage)
                    {
                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));
                    }

                    StatusWrapper.SetCommonStatus(StatusEnum.BillAcceptorFirmwareUpdate);

                    CCNet.Firmware.Firmware_CashCode firmware = new CCNet.Firmware.Firmware_CashCode(path);
                    try
                    {
                        firmware.Compile();
                        Logs.Message("Загруженная прошивка скомпилирована");
                    }
                    catch
                    {
                        Logs.Trace("Ошибка подготовки прошивки", TraceCategoryEnum.Error);
                    }

                    // A compile failure is only logged. IsOk and a non-empty segment list decide
                    // whether flashing starts.
                    if (firmware.IsOk && firmware.DataSegments.Count > 0)
                    {
                        Logs.Message("Файл прошивки готов к записи в валидатор");
                        Logs.Message("Запуск прошивки купюроприемника");
                        try
                        {
                            ((CCNet.CCNetDevice)(object)this.BillAcceptor).MakeUpdate(firmware.DataSegments);
                            if (((CCNet.CCNetDevice)(object)this.BillAcceptor).IsSuccessDownload)
                            {
                                Logs.Message("Прошивка валидатора успешно обновлена");
                                // A restart is queued only after the device confirms the download.
                                CommandController.AddCommand(Command.Restart);
                            }
                        }
                        catch (CCNet.Firmware.FirmwareException err)
                        {
                            Logs.Trace("Ошибка прошивки валидатора", err, TraceCategoryEnum.Error);
                        }
                    }
                    else
                    {
                        Logs.Message("Файл прошивки НЕ готов к записи в валидатор!!!");
                    }
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.UpdateValidatorFirmware()", err, TraceCategoryEnum.Error);
            }
            finally
            {                
                StatusWrapper.ClearCommonStatus(StatusEnum.BillAcceptorFirmwareUpdate);
            }
        }

        #endregion

        #region Устройства

        #region Диспенсер хоппер
        /// <summary>
        /// Returns how many coins left the hopper and subtracts that count from the stored hopper
        /// total. A hopper model of None counts every requested coin as paid out. A zero or
        /// negative request, a missing hopper and errors all return 0.
        /// </summary>
        internal int DispenseCoins(int coinsCount)
        {
            try
            {
                if (this.CoinHopper != null && coinsCount > 0)
                {
                    int result = this.CoinHopper.ReturnCoins(coinsCount);
                    if (this.CoinHopper.HopperModel == CoinHopperModel.None)
                    {
                        result = coinsCount;
                    }
                                        
                    HopperWrapper.AddCoins((-1) * result);
                    return result;
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.DispenseCoin()", err, TraceCategoryEnum.Error);
            }

            return 0;
        }

        /// <summary>
        /// Cassette numbers are zero-based and must be below CassetesCount. Otherwise, or without a
        /// dispenser, nothing is dispensed and 0 is returned.
        /// </summary>
        internal int DispenseBills(int billsCount, int casseteNumber)
        {
            try
            {
                if (this.Dispenser != null && billsCount > 0 && casseteNumber >= 0 && casseteNumber < Dispenser.CassetesCount)
                {
                    return this.Dispenser.DispenseBills(billsCount, casseteNumber);                    
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.DispenseBillsCoin()", err, TraceCategoryEnum.Error);
            }

            return 0;
        }

        /// <summary>
        /// Pays out the whole-unit part of a sum: bills from cassette 0 first, the remainder in
        /// hopper coins, and returns what was paid. Example: 1275.50 with a 100 cassette and a 10
        /// hopper gives restAmount 1275. Twelve bills pay 1200, and the 75 left gives 7 coins for
        /// 70, so the result is 1270. The last 5 and the 0.50 are not paid, and anything the
        /// dispenser fails to pay carries over to the coin step.
        /// </summary>
        internal int DispenseSum(decimal sum)
        {
            try
            {
                int dispensedAmount = 0;
                int restAmount = (int)Math.Floor(sum);
                if (this.Dispenser != null && this.Dispenser.CasseteNominal(0) > 0 && restAmount >= this.Dispenser.CasseteNominal(0))
                {
                    // The bill count is the largest whole number of notes: (1275 - 1275 % 100) /
                    // 100 = 12.
                    int billCount = (restAmount - restAmount % this.Dispenser.CasseteNominal(0)) / this.Dispenser.CasseteNominal(0);
                    billCount = DispenseBills(billCount, 0);
                    dispensedAmount += (billCount * this.Dispenser.CasseteNominal(0));
                    restAmount -= (billCount * this.Dispenser.CasseteNominal(0));
                }

                if (this.CoinHopper != null && this.CoinHopper.Nominal > 0 && restAmount >= this.CoinHopper.Nominal)
                {
                    int coinCount = (restAmount - restAmount % this.CoinHopper.Nominal) / this.CoinHopper.Nominal;

                    coinCount = DispenseCoins(coinCount);
                    dispensedAmount += (coinCount * this.CoinHopper.Nominal);
                    restAmount -= (coinCount * this.CoinHopper.Nominal);
                }

                return dispensedAmount;
            }
            catch (Exception)
            {
            }

            return 0;
        }
        #endregion        

        #region Принтер

        /// <summary>
        /// Parses tagged text into fragments, prints them and stores the resulting printer state as
        /// the printer status.
        /// </summary>
        internal void Print(string text)
        {
            try
            {
                if (this.Printer != null)
                {
                    List<PrintFragment> fragments = PrintFragmentUtility.ParseText(text);
                    StatusWrapper.Printer = StatusConverter.Convert(this.Printer.PrintReceiptByFragments(fragments));
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.Print()", err, TraceCategoryEnum.Error);
            }
        }
        internal void PrintByFragments(List<PrintFragment> fragments)
        {
            try
            {
                if (this.Printer != null)
                {
                    StatusWrapper.Printer = StatusConverter.Convert(this.Printer.PrintReceiptByFragments(fragments));
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.PrintByFragments()", err, TraceCategoryEnum.Error);
            }
        }
        /// <summary>
        /// Printers without QR support print the same receipt without the code.
        /// </summary>
        internal void PrintByFragments(List<PrintFragment> fragments, IQrData qrCode)
        {
            try
            {
                if (this.Printer != null)
                {
                    PrinterStateEnum state;
                    if (this.Printer.SupportQRCodePrint)
                    {
                        state = this.Printer.PrintReceiptByFragments(fragments, qrCode);
                    }
                    else
                    {
                        state = this.Printer.PrintReceiptByFragments(fragments);
                    }

                    StatusWrapper.Printer = StatusConverter.Convert(state);
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.PrintByFragments()", err, TraceCategoryEnum.Error);
            }
        }
        /// <summary>
        /// Timer callback polling the printer every 30 seconds. It skips pages whose Dependency is
        /// IReadyPage, as well as non-base page types. For a cash register it reads the register
        /// status, taking the state from the exception when the query fails.
        /// </summary>
        internal void CheckPrinterStatus(object state)
        {
            if (this.AppFlags.CheckPrinterStatusIsExecuting)
            {
                return;
            }

            this.AppFlags.CheckPrinterStatusIsExecuting = true;
         
            try
            {
                if (this.Printer != null && this.CurrentPageType != null)
                {
                    IBasePageType basePageType = this.CurrentPageType as IBasePageType;
                    if (basePageType != null && !(basePageType.Dependency is IReadyPage))
                    {
                        if (this.Printer is ICashregister)
                        {
                            try
                            {
                                StatusWrapper.Cashregister = StatusConverter.Convert(((ICashregister)this.Printer).GetCashregisterStatus());
                            }
                            catch (CashregisterException err)
                            {
                                StatusWrapper.Cashregister = StatusConverter.Convert(err.State);
                            }                            
                        }
                        else
                        {
                            StatusWrapper.Printer = StatusConverter.Convert(this.Printer.GetStatus());
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.CheckPrinterStatus()", err, TraceCategoryEnum.Error);
            }
            finally
            {
                this.AppFlags.CheckPrinterStatusIsExecuting = false;
            }
        }

        /// <summary>
        /// Cash registers print the register's test text directly. Other printers print a receipt
        /// built from a generated test payment through the normal fragment path, which updates the
        /// printer status.
        /// </summary>
        internal void TestPrinter()
        {
            try
            {
                if (this.Printer != null)
                {
                    string text = string.Empty;
                    if (this.Printer is ICashregister)
                    {
                        text = ChecksWrapper.GetTestReceiptText();
                        this.Printer.PrintReceipt(text);
                    }
                    else
                    {
                        Core.Finances.Payments.Model.Payment payment = PaymentCreator.CreateTestPayment();
                        ProviderElement provider = GUIModelWrapper.GetProviderById(payment.ProviderId);

                        text = ChecksWrapper.GetReceiptText(this.GetReceiptFields(payment, provider), provider.Provider);
                        List<PrintFragment> fragments = PrintFragmentUtility.ParseText(text);
                        StatusWrapper.Printer = StatusConverter.Convert(this.Printer.PrintReceiptByFragments(fragments));
                    }
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.TestPrinter()", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Printing counts as possible while the status is Regular or PaperNearEnd; any other
        /// status, or no printer, means no.
        /// </summary>
        internal bool PrintingIsAvailable
        {
            get
            {
                var statuses = new[] { StatusEnum.Regular, StatusEnum.PaperNearEnd };
                if (Printer != null && statuses.Contains(StatusWrapper.Printer))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the stored printer settings only when their runtime type matches the defaults
        /// for the given model. A different type, a missing file or a load error yields the model's
        /// defaults, so changing the printer model discards settings of another type.
        /// </summary>
        private hardware.Common.Printers.Settings.PrinterSettings LoadPrinterSettings(PrinterModel model)
        {
            hardware.Common.Printers.Settings.PrinterSettings ps = null;
            try
            {
                Core.Store.Serializer<hardware.Common.Printers.Settings.PrinterSettings>.Deserialize();
                ps = Core.Store.Serializer<hardware.Common.Printers.Settings.PrinterSettings>.Instance;
                if (!(ps.GetType().Equals(hardware.Common.Printers.Settings.DefaultPrinterSettings.GetDefaultPrinterSettings(model).GetType())))
                {
                    throw new Exception();
                }
            }
            catch
            {
                ps = hardware.Common.Printers.Settings.DefaultPrinterSettings.GetDefaultPrinterSettings(model);
            }

            return ps;
        }

        /// <summary>
        /// Sends a fiscal check to the cash register with one line per payment plus a separate
        /// agent fee line. Example: AmountAll 1000 and Amount 970 give a 970 line and a 30 fee
        /// line; a zero fee adds no line. A register error updates the register status from its
        /// state.
        /// </summary>
        internal void CashregisterCheck(List<Core.Finances.Payments.Model.Payment> payments, string text)
        {
            try
            {
                List<CalculationSubject> subjects = new List<CalculationSubject>();
                foreach (Core.Finances.Payments.Model.Payment payment in payments)
                {
                    ProviderElement provider = GUIModelWrapper.GetProviderById(payment.ProviderId);
                    CalculationSubject subject = new CalculationSubject 
                        { 
                            SubjectName = provider.Provider.Requisites != null ? provider.Provider.Requisites.LegalName : provider.UIElement.Label,
                            Sum = (double)payment.Amount,
                            ProviderPhone = provider.Provider.Requisites != null ? provider.Provider.Requisites.Phone : string.Empty
                        };
                    subjects.Add(subject);
                }

                decimal fee = payments.Sum(x => x.AmountAll - x.Amount);
                if (fee != decimal.Zero)
                {
                    subjects.Add(new CalculationSubject { SubjectName = "Агентское вознаграждение", Sum = (double)fee });
                }

                ((ICashregister)this.Printer).Check(subjects, text);                    
            }
            catch (CashregisterException err)
            {
                StatusWrapper.Cashregister = StatusConverter.Convert(err.State);                
                Logs.Trace(string.Format("App.CashregisterCheck(). {0}", err.State.ToString()), err, TraceCategoryEnum.Error);
            }
            catch (Exception err)
            {
                Logs.Trace("App.CashregisterCheck()", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// True only when the register reports a state that converts to Regular. Register
        /// exceptions store their state, and other errors store CashregisterNoConnection.
        /// </summary>
        internal bool ValidateCashregister()
        {
            try
            {
                CashregisterStateEnum cstate = ((ICashregister)this.Printer).Validate();
                StatusWrapper.Cashregister = StatusConverter.Convert(cstate);

                return StatusConverter.Convert(cstate) == StatusEnum.Regular;
            }
            catch (CashregisterException err)
            {
                StatusWrapper.Cashregister = StatusConverter.Convert(err.State);
                Logs.Trace(string.Format("App.ValidateCashregister(). {0}", err.State.ToString()), err, TraceCategoryEnum.Error);
                return false;
            }
            catch (Exception err)
            {
                StatusWrapper.Cashregister = StatusEnum.CashregisterNoConnection;
                Logs.Trace("App.ValidateCashregister()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        #endregion
        #endregion
        
        #region Печать и чеки

        /// <summary>
        /// Turns the collected Prepayment into stored payments and their receipts. The first
        /// payment's receipt fills paragraphs for display. Receipts then depend on the mode: a
        /// plain print or stored e-mail check in ordinary mode, a register check in fiscal mode,
        /// and a QR fishing receipt when the fiscal server answered. Finally the fiscal answer and
        /// e-mail are reset, and sending plus a ping are queued.
        /// </summary>
        internal void HandleNewPayment(out IEnumerable<Paragraph> paragraphs)
        {
            paragraphs = null;
            try
            {
                // Moves the breakdown of accepted money into ExtData before the payments are
                // created from it.
                this.Prepayment.AddMoneyToExtData();

                if (this.TransactionNumber == 0)
                {
                    this.TransactionNumber = this.GetPaymentTransactionId();
                }

                List<Core.Finances.Payments.Model.Payment> payments = PaymentCreator.CreatePayment(this.Prepayment, this.TransactionNumber, this.GetPaymentComment());
                // The prepayment is cleared and the number reset right after the payments exist,
                // before any receipt work that might throw.
                this.Prepayment.Clear();
                this.TransactionNumber = 0;
                
                // Fishing means a fiscal server mode is active and the server returned an answer
                // for this payment; the ordinary paper receipt is then skipped.
                bool fishing = FiscalServer.Mode != FiscalServerMode.None && !string.IsNullOrEmpty(this.FiscalServerLastResponse);
                foreach (Core.Finances.Payments.Model.Payment payment in payments)
                {
                    PaymentBaseWrapper.AddPaymentToBase(payment);
                    ProviderElement provider = GUIModelWrapper.GetProviderById(payment.ProviderId);

                    // строковое представление чека
                    List<PrintFragment> fragments = PrintFragmentUtility.ParseText(ChecksWrapper.GetReceiptText(this.GetReceiptFields(payment, provider), provider.Provider));
                    if (paragraphs == null)
                    {
                        paragraphs = Converter.Format(fragments);
                    }

                    // обычный режим и не фискальный
                    // не нефискальный (т.е. обычный) чек не выводим, если фишинг или используется эл.чек
                    if (!this.IsFiscalMode && !fishing)
                    {
                        // The e-mail branch stores positions for all payments plus an e-mail
                        // entry, keyed by the first payment's transaction id, and saves the store.
                        // A ClientEMail that is an empty string neither prints nor stores.
                        if (this.ClientEMail == null)
                        {
                            new Action<List<PrintFragment>>(this.PrintByFragments).BeginInvoke(fragments, null, null);
                        }
                        else if (ClientEMail != string.Empty)
                        {
                            var positions = GetFiscalCheckPosition(payments);
                            positions.Add(new FiscalCheckPosition { Name = "email", Phone = this.ClientEMail });
                            this.ChecksForOnlineFarm.Checks.Add(payments[0].TransactionId, positions);
                            Core.Store.Serializer<ChecksForOnlineFarmSettings>.Instance = this.ChecksForOnlineFarm;
                            Core.Store.Serializer<ChecksForOnlineFarmSettings>.Serialize();
                            this.ClientEMail = null;
                        }
                    }
                }

                // In fiscal mode the register receives one check for all payments, with text built
                // from the first payment's fields; it runs on a pool thread.
                if (this.IsFiscalMode)
                {
                    ProviderElement provider = GUIModelWrapper.GetProviderById(payments[0].ProviderId);
                    string text = ChecksWrapper.GetFiscalReceiptText(this.GetReceiptFields(payments[0], provider), provider.Provider);
                    new Action<List<Core.Finances.Payments.Model.Payment>, string>(CashregisterCheck).BeginInvoke(payments, text, null, null);
                }

                if (fishing)
                {
                    ProviderElement provider = GUIModelWrapper.GetProviderById(payments[0].ProviderId);
                    
                    string fishingText;                    
                    Dictionary<Core.Checks.Settings.ReceiptField, string> fields;
                    // Short checks apply only to Hard and Agile modes, and only when OtherSettings
                    // asks for them.
                    bool isShortCheck = (FiscalServer.Mode == FiscalServerMode.Hard || FiscalServer.Mode == FiscalServerMode.Agile) ? OtherSettings.ShortFiscalServerCheck : false;
                    int calculationType = 1;
                    if (payments.Count == 1)
                    {
                        // The calculation type becomes the QR string's n parameter: 3 for these
                        // two provider ids when paid alone, 1 otherwise.
                        if (payments[0].ProviderId == "4050c" || payments[0].ProviderId == "4050e")
                        {
                            calculationType = 3;
                        }
                        fields = this.GetReceiptFields(payments[0], provider);
                        fishingText = ChecksWrapper.GetFiscalReceiptText(fields, provider.Provider, isShortCheck);                        
                    }
                    else
                    {
                        // With two or more payments, only the first two are combined into one
                        // receipt.
                        ProviderElement provider2 = GUIModelWrapper.GetProviderById(payments[1].ProviderId);
                        fields = this.GetReceiptFields(payments[0], payments[1], provider, provider2);
                        fishingText = ChecksWrapper.GetFiscalReceiptText(fields, provider.Provider, isShortCheck);
                    }

                    List<PrintFragment> fishingFragments = PrintFragmentUtility.ParseText(fishingText);
                    string qrCodeString = this.GetQRCodeString(fields, calculationType);
                    // The fiscal text and QR string are saved to history under the first
                    // transaction id before printing, even when the QR string is empty.
                    FiscalHistoryWrapper.SaveFiscalHistoryPayment(payments[0].TransactionId, fishingText, qrCodeString);
                    if (!string.IsNullOrEmpty(qrCodeString))
                    {                        
                        IQrData qrCode = QRCodePrintersFactory.GetQRData(qrCodeString, PrinterSettings);
                        new Action<List<PrintFragment>, IQrData>(this.PrintByFragments).BeginInvoke(fishingFragments, qrCode, null, null);
                    }
                    else
                    {
                        new Action<List<PrintFragment>>(this.PrintByFragments).BeginInvoke(fishingFragments, null, null);
                        Logs.Trace("Ошибка получения строки QR-кода", TraceCategoryEnum.Error);
                    }
                }

                // Reset whether or not a fiscal path ran, so the next payment starts without a
                // stale fiscal answer or e-mail.
                this.FiscalServerLastResponse = string.Empty;
                this.ClientEMail = null;
                CommandController.AddCommands(Command.SendPayments, Command.Ping);
            }
            catch (Exception err)
            {
                Logs.Trace("App.HandleNewPayment()", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Draws the next transaction id from the one stored last: a random non-negative int when
        /// none is stored, otherwise the last id plus a random step of 18 to 38. Example: last 1000
        /// gives 1018 to 1038. The new id is saved at once, so ids keep rising across restarts.
        /// </summary>
        internal long GetPaymentTransactionId()
        {
            long transactionId = BasicDataWrapper.LastTransaction;
            transactionId = transactionId == 0 ? this.Randomizer.Next() : transactionId + this.Randomizer.Next(18, 39);

            BasicDataWrapper.SetTransaction(transactionId);
            return transactionId;
        }

        /// <summary>
        /// Builds the field map for a single-payment receipt. Money uses two decimals, a dot
        /// separator and the " р." suffix, so 1500 becomes "1500.00 р.". AddFiscalData runs last
        /// because it overwrites Performer, PerformerITN, Address and DateTime through the indexer.
        /// Dictionary.Add would throw on a key added twice.
        /// </summary>
        internal Dictionary<Core.Checks.Settings.ReceiptField, string> GetReceiptFields(Core.Finances.Payments.Model.Payment payment, ProviderElement provider)
        {
            Dictionary<Core.Checks.Settings.ReceiptField, string> fields = new Dictionary<Core.Checks.Settings.ReceiptField, string>();
            
            // The card share is split out when ExtData carries a positive CashlessSum. AmountAll
            // 1500 with CashlessSum=1000 adds "500.00 р." cash and "1000.00 р." card; a sum paid
            // fully by card adds only the card line.
            if (!string.IsNullOrEmpty(payment.ExtData) && payment.ExtData.Contains("CashlessSum="))
            {
                string cashlessSum = new StringParser(payment.ExtData).GetParamValue("CashlessSum");
                if (DecimalParser.IsDecimalValue(cashlessSum))
                {
                    decimal decimalCashless = DecimalParser.Parse(cashlessSum);
                    if (decimalCashless > decimal.Zero)
                    {
                        decimal moneySum = payment.AmountAll - decimalCashless;
                        if (moneySum > decimal.Zero)
                        {
                            fields.Add(Core.Checks.Settings.ReceiptField.SumCash, moneySum.ToString("F2").Replace(",", ".") + " р.");
                        }

                        fields.Add(Core.Checks.Settings.ReceiptField.SumCashless, decimalCashless.ToString("F2").Replace(",", ".") + " р.");
                    }
                }
            }
            
            fields.Add(Core.Checks.Settings.ReceiptField.BrandName, "ПЛАТЕЖНЫЙ АГЕНТ");

            fields.Add(Core.Checks.Settings.ReceiptField.Performer, this.PerformerName);                    
            fields.Add(Core.Checks.Settings.ReceiptField.PerformerITN, this.PerformerITN);            
            fields.Add(Core.Checks.Settings.ReceiptField.Address, this.TerminalAddress);            
            fields.Add(Core.Checks.Settings.ReceiptField.Support, this.SupportPhone);

            fields.Add(Core.Checks.Settings.ReceiptField.Transaction, payment.TransactionId.ToString());
            fields.Add(Core.Checks.Settings.ReceiptField.Terminal, this.AuthData.TerminalId.ToString());
            fields.Add(Core.Checks.Settings.ReceiptField.Date, payment.PaymentDate.ToLongDateString());
            fields.Add(Core.Checks.Settings.ReceiptField.Time, payment.PaymentDate.ToLongTimeString());
            fields.Add(Core.Checks.Settings.ReceiptField.SumAll, string.Format("{0:0.00}", payment.AmountAll).Replace(",", ".") + " р.");
            fields.Add(Core.Checks.Settings.ReceiptField.Sum, payment.Amount.ToString("F2").Replace(",", ".") + " р.");
            // Commission is whatever the payer gave beyond the credited amount: 1000 minus 970
            // prints "30.00 р.".
            fields.Add(Core.Checks.Settings.ReceiptField.Commission, (payment.AmountAll - payment.Amount).ToString("F2").Replace(",", ".") + " р.");
            fields.Add(Core.Checks.Settings.ReceiptField.Provider, provider.UIElement.Label);
            fields.Add(Core.Checks.Settings.ReceiptField.Account, payment.Account);
            fields.Add(Core.Checks.Settings.ReceiptField.BrandSite, "www.payment-agent.example");
            // GetQRCodeString parses this same format back, unless AddFiscalData has replaced it
            // with the server's dt value.
            fields.Add(Core.Checks.Settings.ReceiptField.DateTime, string.Format("{0:dd.MM.yy HH:mm}", payment.PaymentDate));
            
            if (!string.IsNullOrEmpty(AdditionalTextOnCheck))
            {
                fields.Add(Core.Checks.Settings.ReceiptField.AdditionalTextCheck, this.AdditionalTextOnCheck);
            }

            this.AddFiscalData(fields);
            return fields;
        }

        /// <summary>
        /// Two-payment receipt: totals and commission cover both payments, Sum and Provider
        /// describe the first, Sum2 and Provider2 the second. Header fields come from payment1, and
        /// no cash/card split is added. Example: AmountAll 1000 and 500 with Amount 970 and 500
        /// give SumAll "1500.00 р." and commission "30.00 р.".
        /// </summary>
        internal Dictionary<Core.Checks.Settings.ReceiptField, string> GetReceiptFields(Core.Finances.Payments.Model.Payment payment1, Core.Finances.Payments.Model.Payment payment2, ProviderElement provider1, ProviderElement provider2)
        {
            Dictionary<Core.Checks.Settings.ReceiptField, string> fields = new Dictionary<Core.Checks.Settings.ReceiptField, string>();

            fields.Add(Core.Checks.Settings.ReceiptField.BrandName, "ПЛАТЕЖНЫЙ АГЕНТ");                        
            fields.Add(Core.Checks.Settings.ReceiptField.Performer, this.PerformerName);                        
            fields.Add(Core.Checks.Settings.ReceiptField.PerformerITN, this.PerformerITN);                        
            fields.Add(Core.Checks.Settings.ReceiptField.Address, this.TerminalAddress);                        
            fields.Add(Core.Checks.Settings.ReceiptField.Support, this.SupportPhone);

            fields.Add(Core.Checks.Settings.ReceiptField.Transaction, payment1.TransactionId.ToString());
            fields.Add(Core.Checks.Settings.ReceiptField.Terminal, this.AuthData.TerminalId.ToString());
            fields.Add(Core.Checks.Settings.ReceiptField.Date, payment1.PaymentDate.ToLongDateString());
            fields.Add(Core.Checks.Settings.ReceiptField.Time, payment1.PaymentDate.ToLongTimeString());
            fields.Add(Core.Checks.Settings.ReceiptField.SumAll, string.Format("{0:0.00}", payment1.AmountAll + payment2.AmountAll).Replace(",", ".") + " р.");
            fields.Add(Core.Checks.Settings.ReceiptField.Sum, payment1.Amount.ToString("F2").Replace(",", ".") + " р.");
            fields.Add(Core.Checks.Settings.ReceiptField.Commission, (payment1.AmountAll + payment2.AmountAll - payment1.Amount - payment2.Amount).ToString("F2").Replace(",", ".") + " р.");
            fields.Add(Core.Checks.Settings.ReceiptField.Provider, provider1.UIElement.Label);
            fields.Add(Core.Checks.Settings.ReceiptField.Account, payment1.Account);
            fields.Add(Core.Checks.Settings.ReceiptField.BrandSite, "www.payment-agent.example");
            fields.Add(Core.Checks.Settings.ReceiptField.DateTime, string.Format("{0:dd.MM.yy HH:mm}", payment1.PaymentDate));
            fields.Add(Core.Checks.Settings.ReceiptField.Sum2, payment2.Amount.ToString("F2").Replace(",", ".") + " р.");
            fields.Add(Core.Checks.Settings.ReceiptField.Provider2, provider2.Provider.Requisites != null ? provider2.Provider.Requisites.LegalName : provider2.UIElement.Label);

            if (!string.IsNullOrEmpty(AdditionalTextOnCheck))
            {
                fields.Add(Core.Checks.Settings.ReceiptField.AdditionalTextCheck, this.AdditionalTextOnCheck);
            }

            this.AddFiscalData(fields);
            return fields;
        }

        /// <summary>
        /// One position per payment, using the provider's legal name and phone when requisites
        /// exist, otherwise its label and a fixed fallback phone. A nonzero total commission adds
        /// an agent fee position. Example: AmountAll 1000 and 500 with Amount 970 and 490 give a 40
        /// fee position.
        /// </summary>
        internal List<FiscalCheckPosition> GetFiscalCheckPosition(List<Core.Finances.Payments.Model.Payment> payments)
        {
            List<FiscalCheckPosition> positions = new List<FiscalCheckPosition>();
            foreach (Core.Finances.Payments.Model.Payment payment in payments)
            {
                ProviderElement provider = GUIModelWrapper.GetProviderById(payment.ProviderId);
                FiscalCheckPosition position = new FiscalCheckPosition 
                    { 
                        Sum = payment.Amount, 
                        Name = provider.Provider.Requisites != null ? provider.Provider.Requisites.LegalName : provider.UIElement.Label, 
                        Phone = provider.Provider.Requisites != null ? provider.Provider.Requisites.Phone : "8(800)000-00-00" 
                    };
                positions.Add(position);
            }

            decimal commissionValue = payments.Sum(x => x.AmountAll) - payments.Sum(x => x.Amount);
            if (commissionValue != decimal.Zero)
            {
                FiscalCheckPosition position = new FiscalCheckPosition { Sum = commissionValue, Name = "Агентское вознаграждение", Phone = string.Empty };
                positions.Add(position);
            }

            return positions;
        }

        /// <summary>
        /// Field-for-field copy; list order is kept.
        /// </summary>
        internal List<FiscalSubject> ConvertToFiscalSubjects(List<FiscalCheckPosition> positions)
        {
            List<FiscalSubject> subjects = new List<FiscalSubject>();
            foreach (FiscalCheckPosition position in positions)
            {
                subjects.Add(new FiscalSubject { Name = position.Name, Phone = position.Phone, Sum = position.Sum });
            }

            return subjects;
        }

        internal List<FiscalSubject2> ConvertToFiscalSubjects2(List<FiscalCheckPosition2> positions)
        {
            List<FiscalSubject2> subjects = new List<FiscalSubject2>();
            foreach (FiscalCheckPosition2 position in positions)
            {
                subjects.Add(new FiscalSubject2 { Name = position.Name, Phone = position.Phone, Sum = position.Sum, CashlessSum = position.CashlessSum });
            }

            return subjects;
        }

        /// <summary>
        /// Only ExtData that mentions fishing or banknotes becomes the payment comment; anything
        /// else gives an empty comment.
        /// </summary>
        private string GetPaymentComment()
        {
            if (!string.IsNullOrEmpty(this.Prepayment.ExtData))
            {
                if (this.Prepayment.ExtData.Contains("fishing") || this.Prepayment.ExtData.Contains("banknotes"))
                {
                    return this.Prepayment.ExtData;
                }
            }

            return string.Empty;
        }

        #endregion
        
        #region Прием денег 

        /// <summary>
        /// Handles each accepted unit of money. A coin of the hopper's own nominal is counted into
        /// the hopper first, in its own try, so a failure there cannot block the payment. On the
        /// admin page money is only logged; elsewhere the page must be a money-entry page. The
        /// handler then updates Prepayment and the commission split, records the money for
        /// encashment and posts the new totals to the page.
        /// </summary>
        private void HandleMoney(int nominal, Core.Finances.Payments.Model.MoneyTypeEnum moneyType)
        {
            try
            {
                if (this.CoinHopper != null && moneyType == Core.Finances.Payments.Model.MoneyTypeEnum.Coin && this.CoinHopper.Nominal == nominal)
                {
                    HopperWrapper.AddCoins(1);
                }
            }
            catch
            {
            }

            try
            {
                IBasePageType bt = this.CurrentPageType as IBasePageType;
                if (bt == null)
                {
                    throw new Exception("Прием денег не на странице IBasePageType");
                }

                Logs.AsyncMessage(string.Format("{0}: принято {1} руб.", moneyType.GetTypeDescription(), nominal));
                if (!(bt.Dependency is IAdminMenu))
                {
                    IEnterMoneyPage page = bt.Dependency as IEnterMoneyPage;
                    if (page == null)
                    {
                        throw new Exception("Прием денег не на странице IEnterMoneyPage");
                    }

                    if (moneyType == Core.Finances.Payments.Model.MoneyTypeEnum.Card)
                    {
                        this.Prepayment.CashlessSum += nominal;
                    }

                    // AmountAll and CoinSum are read after Moneys.Add, so the commission split
                    // includes the new money.
                    this.AppDateTimes.LastAcceptedMoneyTime = DateTime.Now;
                    this.Prepayment.Moneys.Add(moneyType, nominal);
                    this.Prepayment.Amount = CommissionsWrapper.GetAmountTo(this.Prepayment.AmountAll, this.Prepayment.CoinSum);
                    
                    // запись в базу инкассации                    
                    EncashmentBaseWrapper.AddMoney(moneyType, nominal);
                    // HandleMoney is called from device event handlers, so the page setters are
                    // posted to the dispatcher.
                    this.Dispatcher.BeginInvoke(
                    new ThreadStart(() =>
                        {                            
                            page.SetAllSum(this.Prepayment.AmountAll);                            
                            page.SetSum(this.Prepayment.Amount);
                            page.SetCommission(this.Prepayment.AmountAll - this.Prepayment.Amount);
                        }));
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.HandleMoney(...)", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Shows the card reader's state as text on the money-entry page. Payment, Wait and Done
        /// get messages, and any other state clears the text. On the admin page or outside a
        /// money-entry page nothing happens, and errors are dropped silently.
        /// </summary>
        private void ChangeCashlessState(CashlessState cState)
        {
            try
            {
                IBasePageType bt = this.CurrentPageType as IBasePageType;
                if (bt == null)
                {
                    throw new Exception();
                }

                if (!(bt.Dependency is IAdminMenu))
                {
                    IEnterMoneyPage page = bt.Dependency as IEnterMoneyPage;
                    if (page == null)
                    {
                        throw new Exception();
                    }

                    this.Dispatcher.BeginInvoke(
                    new ThreadStart(() =>
                    {
                        string cstring = string.Empty;
                        switch (cState)
                        {
                            case CashlessState.Payment:
                                cstring = "Связываемся с банком. Ожидайте завершения операции...";
                                break;
                            case CashlessState.Wait:
                                cstring = "Вставьте карту или приложите ее к экрану считывателя";
                                break;
                            case CashlessState.Done:
                                cstring = "Оплата картой завершена";
                                break;
                        }

                        page.SetCashlessText(cstring);
                    }));
                }
            }
            catch
            {
            }
        }
        #endregion
        
        #region Фискальные функции

        /// <summary>
        /// Adds fields parsed from FiscalServerLastResponse, a key=value string, and does nothing
        /// when it is empty. Tax and agent numbers are converted to enum descriptions, and a
        /// missing agent gives the no-agent text. The server's organization, inn, address and dt
        /// replace local values; place and automat default to the terminal text and id. An
        /// exception, such as a missing tax value, stops the remaining additions but keeps the ones
        /// already made.
        /// </summary>
        private void AddFiscalData(Dictionary<Core.Checks.Settings.ReceiptField, string> fields)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.FiscalServerLastResponse))
                {
                    StringParser parser = new StringParser(this.FiscalServerLastResponse);
                    fields.Add(Core.Checks.Settings.ReceiptField.RegistrationNumber, parser.GetParamValue("rn"));
                    fields.Add(Core.Checks.Settings.ReceiptField.FiscalStorage, parser.GetParamValue("fn"));
                    fields.Add(Core.Checks.Settings.ReceiptField.SessionNumber, parser.GetParamValue("session"));
                    fields.Add(Core.Checks.Settings.ReceiptField.CheckNumber, parser.GetParamValue("check"));
                    fields.Add(Core.Checks.Settings.ReceiptField.TaxSystem, ((Cashregisters.TerminalFA.Types.TaxType)(byte)int.Parse(parser.GetParamValue("tax"))).GetTypeDescription());
                    if (!string.IsNullOrEmpty(parser.GetParamValue("agent")))
                    {
                        fields.Add(Core.Checks.Settings.ReceiptField.Agent, ((Cashregisters.TerminalFA.Types.AgentType)(byte)int.Parse(parser.GetParamValue("agent"))).GetTypeDescription());
                    }
                    else
                    {
                        fields.Add(Core.Checks.Settings.ReceiptField.Agent, Cashregisters.TerminalFA.Types.AgentType.HasNoAgent.GetTypeDescription());    
                    }
                    fields.Add(Core.Checks.Settings.ReceiptField.FiscalDocument, parser.GetParamValue("fd"));
                    string fp = parser.GetParamValue("fp");
                    // The fiscal sign is left-padded with zeros to ten digits: "12345" becomes
                    // "0000012345"; longer values are kept as they are.
                    if (fp.Length < 10)
                    {
                        fp = new string('0', 10 - fp.Length) + fp;
                    }

                    fields.Add(Core.Checks.Settings.ReceiptField.FiscalSign, fp);
                                        
                    if (!string.IsNullOrEmpty(parser.GetParamValue("organization")))
                    {
                        fields[Core.Checks.Settings.ReceiptField.Performer] = parser.GetParamValue("organization");
                    }

                    if (!string.IsNullOrEmpty(parser.GetParamValue("inn")))
                    {
                        fields[Core.Checks.Settings.ReceiptField.PerformerITN] = parser.GetParamValue("inn");
                    }

                    if (!string.IsNullOrEmpty(parser.GetParamValue("address")))
                    {
                        fields[Core.Checks.Settings.ReceiptField.Address] = parser.GetParamValue("address");
                    }

                    if (!string.IsNullOrEmpty(parser.GetParamValue("place")))
                    {
                        fields.Add(Core.Checks.Settings.ReceiptField.Place, parser.GetParamValue("place"));
                    }
                    else 
                    {
                        fields.Add(Core.Checks.Settings.ReceiptField.Place, "Платежный терминал");                        
                    }

                    if (!string.IsNullOrEmpty(parser.GetParamValue("automat")))
                    {
                        fields.Add(Core.Checks.Settings.ReceiptField.Automat, parser.GetParamValue("automat"));
                    }
                    else
                    {
                        fields.Add(Core.Checks.Settings.ReceiptField.Automat, this.AuthData.TerminalId.ToString());
                    }

                    if (!string.IsNullOrEmpty(parser.GetParamValue("dt")))
                    {
                        fields[Core.Checks.Settings.ReceiptField.DateTime] = parser.GetParamValue("dt");
                    }
                }
            }
            catch (Exception err)
            {
                Helpers.Tracing.Logs.Trace("App.AddFiscalData()", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Builds the receipt QR payload from the fields. t is the DateTime field reformatted as
        /// yyyyMMdd and HHmm, s is SumAll without its suffix ("1500.00 р." gives 1500.00), fn, i
        /// and fp come from the fiscal fields, and n is calculationType. A DateTime not in dd.MM.yy
        /// HH:mm form, or a missing fiscal field, gives an empty string; HandleNewPayment then
        /// prints without a code.
        /// </summary>
        internal string GetQRCodeString(Dictionary<Core.Checks.Settings.ReceiptField, string> fields, int calculationType = 1)
        {
            try
            {
                DateTime dt = DateTime.ParseExact(fields[Core.Checks.Settings.ReceiptField.DateTime], "dd.MM.yy HH:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);                
                // t=20121103T1641&s=10.50&fn=8710000100200331&i=703&fp=2980192411&n=1                
                return string.Format("t={0}T{1}&s={2}&fn={3}&i={4}&fp={5}&n={6}", dt.ToString("yyyyMMdd"), dt.ToString("HHmm"), fields[Core.Checks.Settings.ReceiptField.SumAll].Replace(" р.", string.Empty), fields[Core.Checks.Settings.ReceiptField.FiscalStorage], fields[Core.Checks.Settings.ReceiptField.FiscalDocument], fields[Core.Checks.Settings.ReceiptField.FiscalSign], calculationType);
            }
            catch (Exception err)
            {
                Helpers.Tracing.Logs.Trace("App.GetQRCodeString()", err, TraceCategoryEnum.Error);
                return string.Empty;
            }
        }
        #endregion
        
        #region Потоки

        /// <summary>
        /// Priority errors are logged and ignored. ShowInterface uses this to raise the UI thread
        /// and NetworkThread to lower itself.
        /// </summary>
        private void SetPriorityForCurrentThread(ThreadPriority priority)
        {
            try
            {
                Thread.CurrentThread.Priority = priority;
            }
            catch (Exception err)
            {
                Logs.Trace("Ошибка при установке приоритета потока", err, TraceCategoryEnum.Error);
            }
        }
        #endregion
    }
}
