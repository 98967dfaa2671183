/*
 * Keeps the terminal's status in static shared state. General statuses are held in a list, and
 * each device has a single slot: printer, fiscal register, bill acceptor and network. Every change
 * that takes effect updates LastChangeStatusTime and raises OnChangeStatuses. General statuses
 * that StatusHelper marks as saved are also written to disk at once, together with the terminal
 * id. Initialize reads them back once, and only if the stored id matches. Callers read the
 * combined picture through AllStatuses, HasFatalStatus and GetHardwareStates.
 */
namespace Core.Control.Statuses
{

    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using Core.Store;
    using Helpers;
    using Helpers.Tracing;
    using System.Collections.Generic;

    /// <summary>
    /// Класс для работы с текущим статусом терминала
    /// </summary>
    public static class StatusWrapper
    {
        /// <summary>
        /// Флаг, что инициализация проведена
        /// </summary>
        private static bool InitializeFlag { get; set; }

        /// <summary>
        /// Id терминала
        /// </summary>
        private static int TerminalId { get; set; }

        /// <summary>
        /// Список текущих статусов
        /// </summary>
        public static List<StatusEnum> CommonStatuses { get; private set; }

        /// <summary>
        /// Список сохраняемых статусов
        /// </summary>
        private static List<StatusEnum> SavedStatuses { get; set; }

        /// <summary>
        /// Статический конструктор
        /// </summary>
        static StatusWrapper()
        {
            // The static constructor runs before any member is used, so the lists exist even if
            // Initialize is never called. In that case saved statuses are still written to disk,
            // with TerminalId left at 0.
            CommonStatuses = new List<StatusEnum>();
            SavedStatuses = new List<StatusEnum>();
            printer = StatusEnum.Regular;
            billacceptor = StatusEnum.Regular;
            network = StatusEnum.Regular;
            coinHopper = StatusEnum.Regular;
            LastChangeStatusTime = DateTime.Now;
        }

        /// <summary>
        /// Инициализация статусной системы
        /// </summary>       
        /// <param name="terminalId">Id терминала</param>
        public static void Initialize(int terminalId)
        {
            try
            {
                // The flag is set before the file is read, so a failed load is not retried on a
                // later Initialize call, and a second call with a different id is ignored.
                if (InitializeFlag) return;
                InitializeFlag = true;
                TerminalId = terminalId;
                // If there is no file, nothing is restored and both lists stay as they are.
                if (File.Exists(SerializePathHelper.GetPath(typeof(SavedStatusesContainer))))
                {
                    Serializer<SavedStatusesContainer>.Deserialize();
                    var container = Serializer<SavedStatusesContainer>.Instance;
                    // Statuses saved for a different terminal id, or an empty saved set, are
                    // ignored. When they match, the deserialized list becomes SavedStatuses and is
                    // copied into CommonStatuses without a duplicate check.
                    if (container.TerminalId == TerminalId && container.SavedStatuses.Count > 0)
                    {
                        SavedStatuses = container.SavedStatuses;
                        CommonStatuses.AddRange(SavedStatuses);
                    }
                }
            }
            catch (Exception exp)
            {
                Logs.Trace("StatusWrapper.Initialize(...)", exp, TraceCategoryEnum.ERROR);
            }
        }

        /// <summary>
        /// Событие изменения статусов
        /// </summary>
        public static event Action OnChangeStatuses;

        /// <summary>
        /// Время последнего изменения статуса
        /// </summary>
        public static DateTime LastChangeStatusTime { get; private set; }

        /// <summary>
        /// Установка статуса
        /// </summary>
        /// <param name="status">Статус</param>
        public static void SetCommonStatus(StatusEnum status)
        {
            // Only statuses of the Common category are accepted here. Device statuses must go
            // through their own properties, such as Printer.
            if (StatusHelper.GetCategory(status) != StatusCategory.Common)
            {
                throw new ArgumentException("Невозможна установка профилированного статуса в этом методе");
            }

            // Setting a status that is already active is a no-op: it does not change the timestamp
            // and does not raise the event.
            if (CommonStatuses.Contains(status)) return;
            CommonStatuses.Add(status);
            // A saved status is written to disk right away, so it survives a restart and is
            // restored by Initialize.
            if (StatusHelper.IsSaved(status) == true)
            {
                if (SavedStatuses.Contains(status) == false)
                {
                    SavedStatuses.Add(status);
                    Serialize();
                }
            }
            // The timestamp is updated before the event is raised, so handlers see the new time.
            LastChangeStatusTime = DateTime.Now;

            if (OnChangeStatuses != null)
            {
                OnChangeStatuses();
            }
        }

        /// <summary>
        /// Сброс установленного статуса
        /// </summary>
        /// <param name="status">Статус</param>
        public static void ClearCommonStatus(StatusEnum status)
        {
            if (StatusHelper.GetCategory(status) != StatusCategory.Common)
            {
                throw new ArgumentException("Невозможен сброс профилированного статуса в этом методе");
            }

            // Clearing a status that is not set does nothing and raises no event.
            if (CommonStatuses.Contains(status) == false) return;
            CommonStatuses.Remove(status);
            // Removing a saved status rewrites the file, so the status is not restored after a
            // restart.
            if (StatusHelper.IsSaved(status) == true)
            {
                if (SavedStatuses.Contains(status))
                {
                    SavedStatuses.Remove(status);
                    Serialize();
                }
            }
            LastChangeStatusTime = DateTime.Now;

            if (OnChangeStatuses != null)
            {
                OnChangeStatuses();
            }
        }

        /// <summary>
        /// Флаг нахождения в общем статусе
        /// </summary>
        /// <param name="status">Статус</param>
        /// <returns>Флаг нахождения</returns>
        public static bool InCommonStatus(StatusEnum status)
        {
            if (StatusHelper.GetCategory(status) != StatusCategory.Common)
            {
                throw new ArgumentException("Невозможена проверка профилированного статуса в этом методе");
            }

            return CommonStatuses.Contains(status);
        }

        /// <summary>
        /// Все статусы, кроме аппаратных
        /// </summary>
        public static List<StatusEnum> AllStatuses
        {
            get
            {
                // A new list is built on each read, so callers may change it without affecting the
                // stored state.
                var statuses = new List<StatusEnum>();
                statuses.AddRange(CommonStatuses);
                // A device slot is added only when it differs from Regular. The network slot is
                // never added here, so it does not affect HasFatalStatus either.
                if (BillAcceptor != StatusEnum.Regular)
                {
                    statuses.Add(BillAcceptor);
                }

                // Only one printing device is reported: the fiscal register when FiscalMode is
                // set, otherwise the printer. The other device's status is left out entirely.
                if (InCommonStatus(StatusEnum.FiscalMode))
                {
                    if (Cashregister != StatusEnum.Regular)
                    {
                        statuses.Add(Cashregister);
                    }
                }
                else
                {
                    if (Printer != StatusEnum.Regular)
                    {
                        statuses.Add(Printer);
                    }
                }

                return statuses;
            }
        }

        /// <summary>
        /// Наличие критического статуса
        /// </summary>
        public static bool HasFatalStatus
        {
            get
            {
                // Checks the combined list from AllStatuses, so a printer error is ignored while
                // FiscalMode is set, and the reverse holds for the register.
                foreach (var status in AllStatuses)
                {
                    if (StatusHelper.IsFatal(status)) return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Статус печатающего устройства
        /// </summary>
        private static StatusEnum printer;

        /// <summary>
        /// Статус печатающего устройства
        /// </summary>
        public static StatusEnum Printer
        {
            get
            {
                return printer;
            }

            set
            {
                // Regular is always accepted; any other value must belong to the printer category,
                // or the setter throws and the slot is left unchanged.
                if (value != StatusEnum.Regular && StatusHelper.GetCategory(value) != StatusCategory.Printer)
                {
                    throw new ArgumentException("Невозможна установка статуса данной категории");
                }
                // Assigning the same value again does nothing, so the event fires only on an
                // actual transition.
                if (printer != value)
                {
                    printer = value;
                    LastChangeStatusTime = DateTime.Now;

                    if (OnChangeStatuses != null)
                    {
                        OnChangeStatuses();
                    }
                }
            }
        }

        /// <summary>
        /// Статус фискального регистратора
        /// </summary>
        private static StatusEnum cashregister;

        /// <summary>
        /// Статус фискального регистратора
        /// </summary>
        public static StatusEnum Cashregister
        {
            get
            {
                return cashregister;
            }

            set
            {
                // Same rule as Printer, but for the cash-register category.
                if (value != StatusEnum.Regular && StatusHelper.GetCategory(value) != StatusCategory.Cashregister)
                {
                    throw new ArgumentException("Невозможна установка статуса данной категории");
                }
                if (cashregister != value)
                {
                    cashregister = value;
                    LastChangeStatusTime = DateTime.Now;

                    if (OnChangeStatuses != null)
                    {
                        OnChangeStatuses();
                    }
                }
            }
        }

        /// <summary>
        /// Статус купюроприемника
        /// </summary>
        private static StatusEnum billacceptor;

        /// <summary>
        /// Статус купюроприемника
        /// </summary>
        public static StatusEnum BillAcceptor
        {
            get
            {
                return billacceptor;
            }

            set
            {
                // Same rule, but for the bill-acceptor category.
                if (value != StatusEnum.Regular && StatusHelper.GetCategory(value) != StatusCategory.BillAcceptor)
                {
                    throw new ArgumentException("Невозможна установка статуса данной категории");
                }
                if (billacceptor != value)
                {
                    billacceptor = value;
                    LastChangeStatusTime = DateTime.Now;

                    if (OnChangeStatuses != null)
                    {
                        OnChangeStatuses();
                    }
                }
            }
        }

        /// <summary>
        /// Статус сетевого конттроллера
        /// </summary>
        private static StatusEnum network;

        /// <summary>
        /// Статус сетевого конттроллера
        /// </summary>
        public static StatusEnum Network
        {
            get
            {
                return network;
            }

            set
            {
                // Same rule, but for the network category.
                if (value != StatusEnum.Regular && StatusHelper.GetCategory(value) != StatusCategory.Network)
                {
                    throw new ArgumentException("Невозможна установка статуса данной категории");
                }
                if (network != value)
                {
                    network = value;
                    LastChangeStatusTime = DateTime.Now;

                    if (OnChangeStatuses != null)
                    {
                        OnChangeStatuses();
                    }
                }
            }
        }

        /// <summary>
        /// Статус хоппера монет
        /// </summary>
        private static StatusEnum coinHopper;       
        
        /// <summary>
        /// Возвращает состояние подключенного оборудования
        /// </summary>
        /// <returns>Состояние подключенного оборудования</returns>
        public static string[] GetHardwareStates()
        {
            // There are seven fixed positions: 0 bill acceptor, 1 register or printer (depending
            // on FiscalMode), 2 coin acceptor, 3 network, 4 coin hopper, 5 dispenser, 6 cashless.
            // Positions 2, 4, 5 and 6 start as "Нет" and are changed below only when the device is
            // present.
            var states = new string[] { EnumHelper.GetTypeDescription(BillAcceptor),
                        InCommonStatus(StatusEnum.FiscalMode) ? EnumHelper.GetTypeDescription(Cashregister) : EnumHelper.GetTypeDescription(Printer),
                        "Нет", 
                        EnumHelper.GetTypeDescription(Network), 
                        "Нет", "Нет", "Нет" };
            // A present coin acceptor shows the initialization-error text if CoinSolveInitError is
            // set, otherwise "ОК".
            if (InCommonStatus(StatusEnum.HasCoinSolve))
            {
                if (InCommonStatus(StatusEnum.CoinSolveInitError))
                {
                    states[2] = "Ошибка инициализации";
                }
                else
                {
                    states[2] = "ОК";
                }
            }

            // For example, with both HasCoinHopper and CoinHopperIsEmpty set, position 4 becomes
            // "Мало монет"; with HasCoinHopper alone, it becomes "ОК".
            if (InCommonStatus(StatusEnum.HasCoinHopper))
            {
                if (InCommonStatus(StatusEnum.CoinHopperIsEmpty))
                {
                    states[4] = "Мало монет";
                }
                else
                {
                    states[4] = "ОК";
                }
            }

            // The dispenser and cashless positions only report presence; no error state is checked
            // for them.
            if (InCommonStatus(StatusEnum.HasDispenser))
            {
                states[5] = "ОК";
            }

            if (InCommonStatus(StatusEnum.HasCashless))
            {
                states[6] = "ОК";
            }

            return states;
        }

        /// <summary>
        /// Сериализация
        /// </summary>
        private static void Serialize()
        {
            // The shared Serializer instance must be set before Serialize is called, because
            // Serialize writes whatever Instance holds. The whole saved set is rewritten each
            // time, together with the current terminal id.
            Serializer<SavedStatusesContainer>.Instance = new SavedStatusesContainer { SavedStatuses = SavedStatuses, TerminalId = TerminalId };
            Serializer<SavedStatusesContainer>.Serialize();
        }
    }
}
