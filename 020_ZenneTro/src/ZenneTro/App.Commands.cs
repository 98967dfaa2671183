namespace ZenneTro
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;

    using ClientServer;
    using Core.Control.Commands;
    using Core.Control.ParametrizedTasks;
    using Core.Control.Statuses;
    using Core.CustomProviders;
    using Core.CustomProviders.Model;
    using Core.Finances.Commissions;
    using Core.Finances.Encashments;
    using Core.Finances.Payments;
    using Core.Finances.Payments.Model;
    using Core.Settings.Custom;
    using Core.Settings.Custom.Banners;
    using Core.Settings.Custom.Basic;
    using Core.Settings.Custom.Bindings;
    using Core.Settings.Custom.Interface;
    using Core.Settings.Custom.Lists;
    using Core.Settings.Common.Monitor;
    using Core.Store;

    using BellaTro.Enums;
    using BellaTro.RequestResponse;
    using BellaTro.Static;

    using GUIModel.Logic;

    using hardware.Common.Enums;

    using Helpers.Tracing;

    using Update.Model;

    using ZenneTro.UI.Helpers;

    using ServiceFunctions = global::Helpers.System.ServiceFunctions;
    using WindowsTweaker = global::Helpers.System.WindowsTweaker;
    using ZipWrapper = global::Helpers.Helpers.ZipWrapper;

    /// <summary>
    /// Фоновые команды сервера и расписания: обработчик возвращает true, когда команда выполнена,
    /// предикат расписания — когда команду пора поставить в очередь
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Размер части комиссий и словаря привязок, которые сервер отдает по частям
        /// </summary>
        private const int PartSize = 50000;

        private static string LogsDirectory => Path.Combine(Environment.CurrentDirectory, "logs");

        /// <summary>
        /// Состояния, о смене которых уже ушло SMS: фатальный статус, купюроприемник, принтер, связь
        /// </summary>
        private readonly bool[] notifiedStates = new bool[4];

        #region Обмен с сервером

        private bool Ping()
        {
            try
            {
                var encashment = EncashmentBaseWrapper.CurrentEncashment;
                long[] tasks = this.WebService.Ping21(StatusHelper.Convert(StatusWrapper.AllStatuses), encashment.BanknoteCount, encashment.BanknoteSum, this.SIMCardBalance,
                    (long)this.SignalLevel, this.SoftwareVersion, this.CurrentInterfaceTheme.ToString(), encashment.CoinCount, encashment.CoinSum);
                this.AppDateTimes.LastPingTime = DateTime.Now;
                StatusWrapper.Network = StatusEnum.Regular;
                CommandController.AddCommands(CommandConverter.Convert(tasks));
                return true;
            }
            catch (Exception err)
            {
                StatusWrapper.Network = StatusEnum.NoConnection;
                Logs.Trace("App.Ping()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        private bool CheckPing()
        {
            return DateTime.Now.Subtract(this.AppDateTimes.LastPingTime) >= TimeSpan.FromMinutes(1);
        }

        /// <summary>
        /// Загружает тиражи игр, которые пора обновить; и команда, и предикат расписания: false, пока лотерея выключена
        /// </summary>
        private bool NormeVoSmartPing()
        {
            if (!this.NormeVoLotteryEnable)
            {
                return false;
            }

            bool result = true;
            foreach (var draw in LotteryDraws.AllDraws.Where(d => d.NeedUpdate).ToArray())
            {
                try
                {
                    string answer = this.WebService.SendNormeVoRequest(this.AuthData.TerminalId, NormeVoRequest.GetDraw, NormeVoRequestBuilder.DrawGameRequest(draw.Game));
                    result &= NormeVoDrawLoader.Load(draw.Game, answer);
                }
                catch (Exception err)
                {
                    result = false;
                    Logs.Trace(string.Format("App.NormeVoSmartPing(): {0}", draw.Game), err, TraceCategoryEnum.Error);
                }
            }

            return result;
        }

        private bool SendPayments()
        {
            try
            {
                List<Payment> payments = PaymentBaseWrapper.GetNotSendedPayments();
                if (payments.Count != 0)
                {
                    var safePayments = payments.Select(p => new SafePayment(p.TransactionId, p.ProviderId, p.Account, p.AmountAll, p.Amount, p.TransactionId, p.PaymentDate,
                        this.AuthData.TerminalId, p.Signature, this.AuthData.Login, p.ExtData, p.Comment));
                    PaymentBaseWrapper.MarkAsSendPayments(this.WebService.SendPayments(safePayments).ToArray());
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.SendPayments()", err, TraceCategoryEnum.Error);
            }

            // три и более неотправленных платежа - повод перезагрузить модем (NetworkThread)
            try
            {
                if (PaymentBaseWrapper.NotSendedCount >= 3)
                {
                    StatusWrapper.SetCommonStatus(StatusEnum.ThreeNotSendedPayments);
                }
                else
                {
                    StatusWrapper.ClearCommonStatus(StatusEnum.ThreeNotSendedPayments);
                }

                return PaymentBaseWrapper.NotSendedCount == 0;
            }
            catch (Exception err)
            {
                Logs.Trace("App.SendPayments()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        private bool CheckPayments()
        {
            return PaymentBaseWrapper.NotSendedCount != 0;
        }

        /// <summary>
        /// Переотправляет фискальные чеки, на которые сервер не ответил; true, когда очереди пусты
        /// </summary>
        private bool SendChecks()
        {
            try
            {
                foreach (long transactionId in this.ChecksForOnlineFarm.Checks.Keys.ToArray())
                {
                    if (!string.IsNullOrEmpty(this.WebService.SendCashregisterCheck(this.AuthData.TerminalId, transactionId, this.ConvertToFiscalSubjects(this.ChecksForOnlineFarm.Checks[transactionId]))))
                    {
                        this.ChecksForOnlineFarm.Checks.Remove(transactionId);
                        Serializer<ChecksForOnlineFarmSettings>.Instance = this.ChecksForOnlineFarm;
                        Serializer<ChecksForOnlineFarmSettings>.Serialize();
                    }
                }

                foreach (long transactionId in this.ChecksForNormevo.Checks.Keys.ToArray())
                {
                    if (!string.IsNullOrEmpty(this.WebService.SendCashregisterCheckNormevo(this.AuthData.TerminalId, transactionId, this.ConvertToFiscalSubjects2(this.ChecksForNormevo.Checks[transactionId]))))
                    {
                        this.ChecksForNormevo.Checks.Remove(transactionId);
                        Serializer<ChecksForNormevoSettings>.Instance = this.ChecksForNormevo;
                        Serializer<ChecksForNormevoSettings>.Serialize();
                    }
                }
            }
            catch (Exception err)
            {
                Logs.Trace("App.SendChecks()", err, TraceCategoryEnum.Error);
            }

            return this.ChecksForOnlineFarm.Checks.Count == 0 && this.ChecksForNormevo.Checks.Count == 0;
        }

        /// <summary>
        /// Регистрирует на сервере инкассации: купюры и монеты отдельными сообщениями
        /// </summary>
        private bool SendEncashments()
        {
            try
            {
                foreach (var encashment in EncashmentBaseWrapper.GetNotRegisteredEncashments())
                {
                    Func<int, int> count = nominal => encashment.Details.Where(d => d.Nominal == nominal && d.MoneyType != MoneyTypeEnum.Coin).Sum(d => d.Count);
                    Func<int, int> coins = nominal => encashment.Details.Where(d => d.Nominal == nominal && d.MoneyType == MoneyTypeEnum.Coin).Sum(d => d.Count);
                    bool registered = true;
                    if (encashment.BanknoteCount != 0)
                    {
                        var banknotes = new global::Encashments.Encashment
                            {
                                TerminalID = this.AuthData.TerminalId,
                                Time = encashment.EncashmentDate,
                                Money = new global::Encashments.EncashmentInfo
                                    {
                                        Money5 = count(5), Money10 = count(10), Money50 = count(50), Money100 = count(100), Money200 = count(200),
                                        Money500 = count(500), Money1000 = count(1000), Money2000 = count(2000), Money5000 = count(5000)
                                    }
                            };
                        registered &= this.WebService.SendEncashments(new List<global::Encashments.Encashment> { banknotes }).ContainsValue(true);
                    }

                    if (encashment.CoinCount != 0)
                    {
                        var coinEncashment = new global::Encashments.EncashmentCoin
                            {
                                TerminalID = this.AuthData.TerminalId,
                                Time = encashment.EncashmentDate,
                                Money = new global::Encashments.EncashmentCoinInfo { Money1 = coins(1), Money2 = coins(2), Money5 = coins(5), Money10 = coins(10) }
                            };
                        registered &= this.WebService.SendCoinEncashments(new List<global::Encashments.EncashmentCoin> { coinEncashment }).ContainsValue(true);
                    }

                    if (registered)
                    {
                        EncashmentBaseWrapper.MarkEncashmentAsRegistered(encashment);
                    }
                }

                return EncashmentBaseWrapper.NotRegisteredCount == 0;
            }
            catch (Exception err)
            {
                Logs.Trace("App.SendEncashments()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        private bool CheckEncashments()
        {
            return EncashmentBaseWrapper.NotRegisteredCount != 0;
        }

        private bool SendHardwareInfo()
        {
            try
            {
                long memory;
                string hardware = WindowsTweaker.GetPCConf(out memory);
                return this.WebService.SendHardwareInfo(this.DeviceNames[DeviceType.Printer], this.DeviceNames[DeviceType.BillAcceptor], this.DeviceNames[DeviceType.Modem],
                    WindowsTweaker.GetOSInfo(), hardware, this.BillAcceptorFirmware, (long)this.SIMCardBalance);
            }
            catch (Exception err)
            {
                Logs.Trace("App.SendHardwareInfo()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        /// <summary>
        /// Комиссии приходят XML-документом по частям
        /// </summary>
        private bool CommissionsLoading()
        {
            try
            {
                string part, xml = string.Empty;
                for (int number = 0; !string.IsNullOrEmpty(part = this.WebService.GetCommissions(number, PartSize)); number++)
                {
                    xml += part;
                    if (part.Length < PartSize)
                    {
                        break;
                    }
                }

                CommissionsWrapper.UpdateCommission(CommissionParser.Parse(xml, this.AuthData.TerminalId));
                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.CommissionsLoading()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        private bool GetRequisites()
        {
            try
            {
                this.Requisites = new RequisitesSettings { TerminalId = this.AuthData.TerminalId, Requisites = this.WebService.GetAgentDetails() };
                Serializer<RequisitesSettings>.Instance = this.Requisites;
                Serializer<RequisitesSettings>.Serialize();
                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.GetRequisites()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        private bool GetNotAvailableProviders()
        {
            try
            {
                this.NotAvailableProviders = new NotAvailableProvidersSettings { TerminalId = this.AuthData.TerminalId, NotAvailableProviders = this.WebService.GetBanProviders().ToList() };
                Serializer<NotAvailableProvidersSettings>.Instance = this.NotAvailableProviders;
                Serializer<NotAvailableProvidersSettings>.Serialize();
                GUIModelWrapper.MarkNotAvailableProviders(this.NotAvailableProviders.NotAvailableProviders);
                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.GetNotAvailableProviders()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        /// <summary>
        /// Провайдеры агента: группа по словарю привязок, поля с масками и значениями «ключ=значение;»
        /// </summary>
        private bool GetCustomProviders()
        {
            try
            {
                var providers = new List<CustomProvider>();
                foreach (CustomProviderMF2 provider in this.WebService.GetCustomProviders())
                {
                    string group = provider.MainGroupID.ToString();
                    if (this.Bindings != null && this.Bindings.Bindings.ContainsKey(group))
                    {
                        group = this.Bindings.Bindings[group];
                    }

                    providers.Add(new CustomProvider
                        {
                            Name = provider.Name,
                            ProviderId = provider.ServiceID,
                            GroupCode = group,
                            Image = provider.Image,
                            Fileds = (provider.ListField ?? new List<CustomProviderMFField>()).Select(field => new CustomProviderField
                                {
                                    Name = field.FieldName,
                                    Key = field.ParamName,
                                    FieldMask = (MaskType)field.FieldMask,
                                    IsRequare = field.isRequired,
                                    HiddenValue = field.DefaultValue,
                                    Values = (field.FieldEnumValues ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                                        .Select(pair => pair.Split('=')).Where(pair => pair.Length == 2).ToDictionary(pair => pair[0], pair => pair[1])
                                }).ToList()
                        });
                }

                CustomProvidersHelper.CopyImages(providers);
                Serializer<CustomProvidersModel>.Instance = new CustomProvidersModel { TerminalId = this.AuthData.TerminalId, Model = providers };
                Serializer<CustomProvidersModel>.Serialize();
                GUIModelWrapper.AddProviders(CustomProvidersHelper.Convert(providers));
                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.GetCustomProviders()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        private bool GetThirdButton()
        {
            try
            {
                var thirdButton = new ThirdButtonModel { TerminalId = this.AuthData.TerminalId, Type = (ThirdButtonType)this.WebService.GetThirdButton() };
                if (thirdButton.Type == ThirdButtonType.CustomTemplate)
                {
                    var template = this.WebService.GetThirdButtonTemplate();
                    thirdButton.Name = template.Name;
                    thirdButton.Parameters = template.Providers.ToList();
                    GUIModelWrapper.CreateCustomGroup(thirdButton.Name, thirdButton.Parameters);
                }

                this.ThirdButton = thirdButton;
                Serializer<ThirdButtonModel>.Instance = thirdButton;
                Serializer<ThirdButtonModel>.Serialize();
                GUIElementFacade.SetThirdButton(thirdButton);
                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.GetThirdButton()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        /// <summary>
        /// Словарь привязок приходит по частям строкой «ключ=значение;»
        /// </summary>
        private bool GetBindingsDictionary()
        {
            try
            {
                string part, text = string.Empty;
                for (int number = 0; !string.IsNullOrEmpty(part = this.WebService.GetBindingsDictionary(number, PartSize)); number++)
                {
                    text += part;
                    if (part.Length < PartSize)
                    {
                        break;
                    }
                }

                var bindings = new Dictionary<string, string>();
                foreach (string[] pair in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')).Where(p => p.Length == 2))
                {
                    bindings[pair[0]] = pair[1];
                }

                this.Bindings = new BindingsSettings { Bindings = bindings };
                Serializer<BindingsSettings>.Instance = this.Bindings;
                Serializer<BindingsSettings>.Serialize();
                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.GetBindingsDictionary()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        private bool GetTopProviders()
        {
            try
            {
                var top = this.WebService.GetTop5();
                var providers = new[] { top.Top1, top.Top2, top.Top3, top.Top4, top.Top5 }.Where(id => id.HasValue).Select(id => id.Value)
                    .Concat(this.WebService.GetMoreTop()).Select(id => id.ToString()).Distinct().ToList();
                this.TopProviders = new TopProvidersModel { TerminalId = this.AuthData.TerminalId, Providers = providers };
                Serializer<TopProvidersModel>.Instance = this.TopProviders;
                Serializer<TopProvidersModel>.Serialize();
                GUIElementFacade.SetFixedTopProviders(providers);
                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.GetTopProviders()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        /// <summary>
        /// Часы терминала — по часам сервера, когда расходятся больше чем на минуту
        /// </summary>
        private bool TimeSynchronization()
        {
            try
            {
                DateTime serverTime = this.WebService.GetServerTime();
                if (Math.Abs(DateTime.Now.Subtract(serverTime).TotalMinutes) > 1)
                {
                    ServiceFunctions.SetTime(serverTime);
                    Logs.Message(string.Format("Время синхронизировано с сервером: {0}", serverTime));
                }

                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.TimeSynchronization()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        /// <summary>
        /// Набор баннеров темы; новый набор скачивается в фоне
        /// </summary>
        private bool GetBanners()
        {
            try
            {
                int theme = (int)this.CurrentInterfaceTheme;
                var banners = this.WebService.GetBanners(theme);
                if (this.Banners != null && this.Banners.GUID == banners.GUID)
                {
                    return true;
                }

                Dictionary<long, long> bindings = this.WebService.GetBannersBinding(theme);
                this.Banners = new BannersSettings
                    {
                        TerminalId = this.AuthData.TerminalId,
                        GUID = banners.GUID,
                        Banners = banners.Bans.Select(b => new AdvertisingPlace
                            {
                                Place = (AdvertisingPlaceEnum)b.Key,
                                FileName = b.Value,
                                ProviderId = bindings.ContainsKey(b.Key) ? bindings[b.Key].ToString() : null
                            }).ToList()
                    };
                Serializer<BannersSettings>.Instance = this.Banners;
                Serializer<BannersSettings>.Serialize();
                new Action(this.UpdateAdvMethod).BeginInvoke(null, null);
                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.GetBanners()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        /// <summary>
        /// Авторизация: номер последней транзакции на сервере продолжает нумерацию терминала
        /// </summary>
        private bool Authorize()
        {
            try
            {
                var answer = this.WebService.Authorize(Guid.NewGuid().ToString("N"));
                if (!answer.ResultOfCheck)
                {
                    return false;
                }

                BasicDataWrapper.SetIsAuthorized(answer.LastTransaction);
                StatusWrapper.ClearCommonStatus(StatusEnum.NotAuthorize);
                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.Authorize()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        /// <summary>
        /// Параметры работы терминала с сервера пишутся в лог
        /// </summary>
        private bool GetTerminalWorkParams()
        {
            try
            {
                string parameters = this.WebService.GetWorkParams();
                if (!string.IsNullOrEmpty(parameters))
                {
                    Logs.Message(string.Format("Параметры работы: {0}", parameters));
                }

                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.GetTerminalWorkParams()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        private bool LoadParametrizedTasks()
        {
            try
            {
                foreach (ParamsTaskItem task in this.WebService.GetParamsTasks().Where(t => ParametrizedTaskConverter.TaskIsSupported(t.TaskID)))
                {
                    ParametrizedTaskController.AddTask(new ParametrizedTaskItem(ParametrizedTaskConverter.Convert(task.TaskID), task.TaskParams));
                }

                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadParametrizedTasks()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        /// <summary>
        /// Значение реестра с сервера: «ключ\имя=значение» в разделе текущего пользователя
        /// </summary>
        private bool WriteInRegistry()
        {
            try
            {
                string setting = this.WebService.GetRegistrySetting();
                int equals = setting.IndexOf('=');
                int slash = setting.LastIndexOf('\\', equals < 0 ? 0 : equals);
                if (equals > 0 && slash > 0)
                {
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\" + setting.Substring(0, slash), setting.Substring(slash + 1, equals - slash - 1), setting.Substring(equals + 1));
                }

                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.WriteInRegistry()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        private bool LoadGlobalWhiteList()
        {
            try
            {
                this.WhiteList = new GlobalWhiteList { TerminalId = this.AuthData.TerminalId, Numbers = this.WebService.GetWhiteList().ToList() };
                Serializer<GlobalWhiteList>.Instance = this.WhiteList;
                Serializer<GlobalWhiteList>.Serialize();
                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.LoadGlobalWhiteList()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        #endregion

        #region Управление терминалом

        /// <summary>
        /// Перезагрузка Windows; не во время приема денег
        /// </summary>
        private bool Reset()
        {
            if (this.ItsEnterMoneyPage)
            {
                return false;
            }

            Logs.Message("Перезагрузка терминала");
            ServiceFunctions.Halt(true, true);
            return true;
        }

        /// <summary>
        /// Ночная перезагрузка раз в сутки, если она не отключена
        /// </summary>
        private bool Reboot()
        {
            return !this.OtherSettings.OffReboot && DateTime.Now.Hour == 4 && DateTime.Now.Subtract(this.AppDateTimes.LaunchTime) > TimeSpan.FromHours(1);
        }

        private bool HardReset()
        {
            if (this.WatchDog != null)
            {
                Logs.Message("Аппаратная перезагрузка терминала сторожевым таймером");
                return this.WatchDog.ResetPC();
            }

            return this.Reset();
        }

        private bool ShutdownKiosk()
        {
            Logs.Message("Выключение терминала");
            ServiceFunctions.Halt(false, true);
            return true;
        }

        private bool Restart()
        {
            return this.ReStartClient(false);
        }

        private bool ResetBillValidator()
        {
            if (this.BillAcceptor != null)
            {
                this.BillAcceptor.AddTaskToReboot();
            }

            return true;
        }

        private bool Update()
        {
            new Action(this.UpdateMethod).BeginInvoke(null, null);
            return true;
        }

        /// <summary>
        /// Откат обновления: Satellite возвращает прежнюю версию и перезапускает клиента
        /// </summary>
        private bool RecoilUpdate()
        {
            Logs.Message("Откат к предыдущей версии");
            this.SendFromReservCommand();
            return true;
        }

        private bool StopTerminal()
        {
            StatusWrapper.SetCommonStatus(StatusEnum.Stopped);
            this.ShowOrHideNotWorkWindow();
            return true;
        }

        private bool RecommenceTerminal()
        {
            StatusWrapper.ClearCommonStatus(StatusEnum.Stopped);
            this.ShowOrHideNotWorkWindow();
            return true;
        }

        /// <summary>
        /// Снимок экрана в каталог logs, откуда его забирают вместе с логами
        /// </summary>
        private bool Screenshot()
        {
            try
            {
                var screen = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                using (var bitmap = new System.Drawing.Bitmap(screen.Width, screen.Height))
                {
                    using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                    {
                        graphics.CopyFromScreen(screen.Location, System.Drawing.Point.Empty, screen.Size);
                    }

                    bitmap.Save(Path.Combine(LogsDirectory, string.Format("screenshot_{0:yyyyMMdd_HHmmss}.png", DateTime.Now)), System.Drawing.Imaging.ImageFormat.Png);
                }

                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.Screenshot()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        /// <summary>
        /// Каталог logs архивом на FTP-сервер обновлений, в файл с номером терминала
        /// </summary>
        private bool SendLogsOnServer()
        {
            try
            {
                SignatureConfiguration config = this.WebService.ConfigUpdate(this.AuthData.TerminalId);
                if (!ZipWrapper.DirectoryCompress(LogsDirectory))
                {
                    return false;
                }

                using (var ftp = new global::Update.Logic.FTPClientWrapper(config.Adress, config.Login, config.Password))
                {
                    ftp.OpenPassive();
                    ftp.PutFile(LogsDirectory + ".zip", string.Format("logs_{0}_{1:yyyyMMdd_HHmmss}.zip", this.AuthData.TerminalId, DateTime.Now));
                }

                return true;
            }
            catch (Exception err)
            {
                Logs.Trace("App.SendLogsOnServer()", err, TraceCategoryEnum.Error);
                return false;
            }
        }

        /// <summary>
        /// Опрос состояния принтера, хоппера и диспенсера
        /// </summary>
        private bool DetermineExtendedStatuses()
        {
            this.CheckPrinterStatus(null);
            if (this.CoinHopper != null)
            {
                if (this.CoinHopper.IsEmpty)
                {
                    StatusWrapper.SetCommonStatus(StatusEnum.CoinHopperIsEmpty);
                }
                else
                {
                    StatusWrapper.ClearCommonStatus(StatusEnum.CoinHopperIsEmpty);
                }
            }

            return true;
        }

        /// <summary>
        /// Монитор по расписанию: выключен вне часов работы
        /// </summary>
        private bool DisplayOnOff()
        {
            if (this.MonitorSettings == null || this.MonitorSettings.WorkMode != MonitorWorkMode.ByTime)
            {
                return true;
            }

            TimeSpan now = DateTime.Now.TimeOfDay;
            var up = new TimeSpan(this.MonitorSettings.UpHours, this.MonitorSettings.UpMinutes, 0);
            var to = new TimeSpan(this.MonitorSettings.ToHours, this.MonitorSettings.ToMinutes, 0);
            bool on = up <= to ? now >= up && now < to : now >= up || now < to;
            if (on == StatusWrapper.InCommonStatus(StatusEnum.DisplayOff))
            {
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        IntPtr window = new System.Windows.Interop.WindowInteropHelper(this.NavigationWnd).Handle;
                        ServiceFunctions.SetDisplayMode(window, on ? ServiceFunctions.DispalyMode.Turn : ServiceFunctions.DispalyMode.TurnOff);
                    }));
                if (on)
                {
                    StatusWrapper.ClearCommonStatus(StatusEnum.DisplayOff);
                }
                else
                {
                    StatusWrapper.SetCommonStatus(StatusEnum.DisplayOff);
                }
            }

            return true;
        }

        /// <summary>
        /// Текст SMS о появлении и пропаже ошибок, выбранных в настройках; отправляет его поток связи через модем
        /// </summary>
        private bool SMSNotification()
        {
            if (this.SMSSettings == null || !this.SMSSettings.IsOn)
            {
                return true;
            }

            var states = new[]
                {
                    StatusWrapper.HasFatalStatus,
                    StatusWrapper.BillAcceptor != StatusEnum.Regular,
                    StatusWrapper.Printer != StatusEnum.Regular && StatusWrapper.Printer != StatusEnum.PaperNearEnd,
                    StatusWrapper.Network == StatusEnum.NoConnection
                };
            var texts = new[] { "фатальная ошибка", "ошибка купюроприемника", "ошибка принтера", "нет связи с сервером" };
            var exist = new[] { this.SMSSettings.FatalStatusExist, this.SMSSettings.BillValidatorErrorExist, this.SMSSettings.PrinterErrorExist, this.SMSSettings.NetworkLost };
            var disappear = new[] { this.SMSSettings.FatalStatusDisappear, this.SMSSettings.BillValidatorErrorDisappear, this.SMSSettings.PrinterErrorDisappear, this.SMSSettings.NetworkRestored };

            var message = new List<string>();
            for (int i = 0; i < states.Length; i++)
            {
                if (states[i] != this.notifiedStates[i] && (states[i] ? exist[i] : disappear[i]))
                {
                    message.Add(string.Format("{0}: {1}", states[i] ? "возникла" : "устранена", texts[i]));
                }
                this.notifiedStates[i] = states[i];
            }

            if (message.Count != 0)
            {
                this.NotificationMessage = string.Format("Терминал {0}: {1}", this.AuthData.TerminalId, string.Join("; ", message));
            }

            return true;
        }

        #endregion
    }
}
