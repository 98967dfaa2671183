namespace ZenneTro
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using Core.Control.Statuses;
    using Core.Settings.Custom.Hardware;
    using Core.Settings.Custom.Network;

    using GUIModel.Model.ProviderModel.Validation;

    using hardware.Common.Cashregisters;
    using hardware.Common.Enums;

    using Helpers.Tracing;

    using Network;

    using ZenneTro.Hardware;

    /// <summary>
    /// Оборудование киоска: создание устройств из настроек и монетоприемник
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Создает устройства из настроек оборудования через HardwareFactory, подписывается на их события,
        /// инициализирует их и запускает рабочие циклы; отмечает в статусах, что есть и что не работает
        /// </summary>
        private void InitHardware()
        {
            HardwareSettings hardware = this.HardwareSettings;

            this.RebootController = new ModemRebootController();
            ConnectionWrapper.Connected += this.ConnectionWrapper_Connected;
            ConnectionWrapper.Disconnected += this.ConnectionWrapper_Disconnected;
            if (this.NetworkSettings.ConnectionType == ConnectionTypeEnum.Modem)
            {
                this.ModemWrapper = new GSMModemWrapper(this.NetworkSettings.ModemPort);
            }

            this.InitDevice("купюроприемник", hardware.Validator != null, () =>
                {
                    this.BillAcceptor = HardwareFactory.GetBillAcceptorInstance(hardware.Validator.Model, hardware.Validator.PortName, hardware.Validator.Settings);
                    this.BillAcceptor.OnChangeStatus += this.BillAcceptor_OnChangeStatus;
                    this.BillAcceptor.CanBeAccepted += this.BillAcceptor_CanBeAccepted;
                    this.BillAcceptor.BillAccepted += this.BillAcceptor_BillAccepted;
                    this.BillAcceptor.CoinAccepted += this.BillAcceptor_CoinAccepted;
                    this.BillAcceptor.OnRejecting += this.BillAcceptor_OnRejecting;
                    this.AddDevice(this.BillAcceptor);
                    this.BillAcceptor.Initialize();
                    this.BillAcceptorFirmware = this.BillAcceptor.Firmware;
                    this.DeviceNames[DeviceType.BillAcceptor] = this.BillAcceptor.BillAcceptor;
                    StartWorkCycle(this.BillAcceptor.WorkCycle);
                }, () => StatusWrapper.BillAcceptor = StatusEnum.NoBillAcceptor);

            this.InitDevice("принтер", hardware.Printer != null, () =>
                {
                    this.Printer = HardwareFactory.GetPrinterInstance(hardware.Printer.Model, hardware.Printer.PortName, hardware.Printer.Settings);
                    this.AddDevice(this.Printer);
                    this.DeviceNames[DeviceType.Printer] = this.Printer.PrinterName;
                    ICashregister cashregister = this.Printer as ICashregister;
                    if (cashregister == null)
                    {
                        StatusWrapper.Printer = StatusConverter.Convert(this.Printer.Initialize(this.PrinterSettings));
                        return;
                    }

                    // ККТ запускается своей инициализацией (система налогообложения, признаки агента)
                    StatusWrapper.SetCommonStatus(StatusEnum.FiscalMode);
                    try
                    {
                        StatusWrapper.Cashregister = StatusConverter.Convert(cashregister.Initialize());
                    }
                    catch (CashregisterException err)
                    {
                        StatusWrapper.Cashregister = StatusConverter.Convert(err.State);
                    }
                }, () => StatusWrapper.Printer = hardware.Printer == null ? StatusEnum.NoPrinter : StatusEnum.PrinterInitError);

            this.InitDevice("монетоприемник", hardware.CoinSolve != null, () =>
                {
                    this.CoinAcceptor = HardwareFactory.GetCoinAcceptorInstance(hardware.CoinSolve.Model, hardware.CoinSolve.PortName, hardware.CoinSolve.Settings);
                    this.CoinAcceptor.CoinAccepted += this.CoinSolve_CoinAccepted;
                    this.AddDevice(this.CoinAcceptor);
                    StatusWrapper.SetCommonStatus(StatusEnum.HasCoinSolve);
                    if (!this.CoinAcceptor.GetCoinValues() || !this.CoinAcceptor.Init())
                    {
                        throw new InvalidOperationException("Монетоприемник не отвечает");
                    }
                    this.DeviceNames[DeviceType.CoinSolve] = this.CoinAcceptor.CoinAcceptor;
                }, () =>
                {
                    if (hardware.CoinSolve != null)
                    {
                        StatusWrapper.SetCommonStatus(StatusEnum.CoinSolveInitError);
                    }
                });

            this.InitDevice("сторожевой таймер", hardware.WatchDog != null && this.WatchDogSettings != null && this.WatchDogSettings.IsTurnedOn, () =>
                {
                    this.WatchDog = HardwareFactory.GetWatchDogInstance(hardware.WatchDog.Model, hardware.WatchDog.PortName, hardware.WatchDog.Settings);
                    this.AddDevice(this.WatchDog);
                    this.WatchDog.Start();
                    this.DeviceNames[DeviceType.WatchDog] = this.WatchDog.WatchDog;
                    StatusWrapper.SetCommonStatus(StatusEnum.WatchDog);
                }, null);

            this.InitDevice("хоппер", hardware.CoinHopper != null, () =>
                {
                    this.CoinHopper = HardwareFactory.GetCoinHopperInstance(hardware.CoinHopper.Model, hardware.CoinHopper.CoinNominal, hardware.CoinHopper.PortName, hardware.CoinHopper.Settings);
                    this.AddDevice(this.CoinHopper);
                    if (!this.CoinHopper.Init())
                    {
                        throw new InvalidOperationException("Хоппер не отвечает");
                    }
                    this.DeviceNames[DeviceType.CoinHopper] = this.CoinHopper.HopperName;
                    StatusWrapper.SetCommonStatus(StatusEnum.HasCoinHopper);
                }, null);

            this.InitDevice("диспенсер", hardware.Dispenser != null, () =>
                {
                    this.Dispenser = HardwareFactory.GetDispenserInstance(hardware.Dispenser.Model, hardware.Dispenser.CassetesNominals, hardware.Dispenser.PortName, hardware.Dispenser.Settings);
                    this.AddDevice(this.Dispenser);
                    this.DeviceNames[DeviceType.Dispenser] = string.Format("{0} {1}", this.Dispenser.DispenserModel, this.Dispenser.Init());
                    StatusWrapper.SetCommonStatus(StatusEnum.HasDispenser);
                }, null);

            this.InitDevice("безналичная оплата", hardware.Cashless != null, () =>
                {
                    this.Cashless = HardwareFactory.GetCashlessInstance(hardware.Cashless.Model, hardware.Cashless.Login, hardware.Cashless.Password, hardware.Cashless.PortName, hardware.Cashless.Settings);
                    this.Cashless.SumAccepted += this.Cashless_SumAccepted;
                    this.Cashless.OnChangeState += this.Cashless_OnChangeState;
                    this.AddDevice(this.Cashless);
                    StartWorkCycle(this.Cashless.WorkCycle);
                    this.DeviceNames[DeviceType.Cashless] = this.Cashless.CashlessModel.ToString();
                    StatusWrapper.SetCommonStatus(StatusEnum.HasCashless);
                }, null);
        }

        /// <summary>
        /// Создает одно устройство; ошибка (и модель, которую фабрика не знает) пишется в лог; failed отмечает
        /// в статусах устройство, которое не заработало или не настроено
        /// </summary>
        private void InitDevice(string name, bool configured, Action create, Action failed)
        {
            try
            {
                if (configured)
                {
                    create();
                    Logs.Message(string.Format("Оборудование: {0} подключен", name));
                    return;
                }
            }
            catch (Exception err)
            {
                Logs.Trace(string.Format("App.InitHardware(): {0}", name), err, TraceCategoryEnum.Error);
            }

            if (failed != null)
            {
                failed();
            }
        }

        /// <summary>
        /// Устройство попадает в освобождаемые при выходе, только если фабрика его создала
        /// </summary>
        private void AddDevice(IDisposable device)
        {
            if (device == null)
            {
                throw new NotSupportedException("Модель устройства не поддерживается");
            }

            this.DisposableObjects.Add(device);
        }

        private static void StartWorkCycle(ThreadStart workCycle)
        {
            new Thread(workCycle) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Монетоприемник принимает монеты, пока его не деактивируют
        /// </summary>
        internal void ActivateCoinAcceptor()
        {
            try
            {
                if (this.CoinAcceptor != null && !this.CoinAcceptor.IsWorking && this.CoinAcceptor.Activate())
                {
                    this.CoinAcceptor.MustStop = false;
                    this.CoinAcceptor.IsWorking = true;
                    StartWorkCycle(() =>
                        {
                            this.CoinAcceptor.WorkCycle();
                            this.CoinAcceptor.IsWorking = false;
                        });
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.ActivateCoinAcceptor()", err, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Офлайн-проверки номера по провайдерам: каталог не объявляет ни одной, все проверки идут на сервере
        /// </summary>
        private Dictionary<string, Func<string, FuncResult>> GetValidations()
        {
            return new Dictionary<string, Func<string, FuncResult>>();
        }
    }
}
