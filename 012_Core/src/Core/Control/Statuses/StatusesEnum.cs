using System.ComponentModel;

namespace Core.Control.Statuses {
    /// <summary>
    /// Every value is explicit. The numbering has gaps and does not follow declaration order, so
    /// position means nothing: refer to a status by name or value. A new status needs a number that
    /// is not already used. Regular is 0 and the default, and Description holds the text for each
    /// status.
    /// </summary>
    public enum StatusEnum {
        [Description("OK")]
        Regular                             = 0,
        /// <summary>
        /// Срабатывает при попытке провести платеж, а после чек не распечатывается т.к. бумага закончилась
        /// </summary>
        [Description("Закончилась бумага в принтере")]
        NoPaper                             = 11,
        /// <summary>
        /// Срабатывает при сработке датчика замятия бумаги
        /// </summary>
        [Description("Зажевана бумага в принтере")]
        PaperJammed                         = 12,
        /// <summary>
        /// Если принтер не обнаружен, то и выставляется этот статус
        /// </summary>
        [Description("Терминал работает без принтера")]
        NoPrinter                           = 14,
        /// <summary>
        /// Срабатывает при сработке датчика закрытия крышки. Обычно этот статус выставляется перед датчиком бумаги.
        /// </summary>
        [Description("Принтер не доступен")]
        PrinterDisabled                     = 15,
        [Description("Бумага скоро закончится")]
        PaperNearEnd                        = 16,
        /// <summary>
        /// Описывает ошибку печати какого-либо устройства печати
        /// </summary>
        [Description("Ошибка печати принтера")]
        PrintError                          = 17,
        /// <summary>
        /// Срабатывает при попытке подключения к принтеру и не получения ответа.
        /// </summary>
        [Description("Ошибка инициализации принтера")]
        PrinterInitError                    = 18,
        /// <summary>
        /// Описывает любую другую ошибку при общении с принтером, например, можно обновить статус при получении "чужого" пакета от принтера.
        /// </summary>
        [Description("Неизвестная ошибка принтера")]
        PrinterUnknownError                 = 19,
        [Description("Ошибка отрезчика")]
        CutterError                         = 20,
        /// <summary>
        /// Передается, если сработал датчик открытия крышки.
        /// </summary>
        [Description("Открыта крышка принтера")]
        PrinterCowerOpened                  = 21,
        /// <summary>
        /// Выставляется, если при инициализации не найден купюроприемник.
        /// </summary>
        [Description("Не найден купюроприемник")]
        NoBillAcceptor                      = 23,
        /// <summary>
        /// Declared after 23 but numbered 22. The value decides, not the position.
        /// </summary>
        [Description("Зажевана купюра в купюроприемнике")]
        BillAcceptorJammed                  = 22,
        [Description("Снят стэкер купюроприемника")]
        CasseteOut                          = 25,
        /// <summary>
        /// Выставляется, если купюроприемник не отвечает на запросы или отвечает, что не активен.
        /// </summary>
        [Description("Купюроприемник не доступен")]
        BillAcceptorDisabled                = 24,
        [Description("Стэкер переполнен")]
        CasseteFull                         = 26,
        /// <summary>
        /// Описывает любую другую ошибку при общении с купюроприемником, например, можно обновить статус при получении "чужого" пакета от купюроприемника.
        /// </summary>
        [Description("Неизвестная ошибка купюроприемника")]
        BillAcceptorUnknownError            = 27,

        /// <summary>
        /// Cash register statuses take the values 31 to 37.
        /// </summary>
        [Description("Ошибка печатающего устройства ККТ")]
        CashregisterPrinterError            = 31,
        [Description("ФН не фискализирован")]
        CashregisterNotFiscally             = 32,
        [Description("Нет связи с ФН")]
        CashregisterFiscalStorageNoConnection = 33,
        [Description("Нет связи с ОФД")]
        CashregisterOFDWaitingTimeExceeded  = 34,
        [Description("Неизвестная ошибка ККТ")]
        CashregisterUnknownError            = 35,
        [Description("Ошибка инициализации ККТ")]
        CashregisterInitError               = 36,
        [Description("Нет связи с ККТ")]
        CashregisterNoConnection            = 37,
        [Description("Нет связи с сервером")]
        NoConnection                        = 49,
        [Description("Обновляется")]
        Updating                            = 50,
        [Description("Монитор АСО выключен")]
        DisplayOff                          = 60,
        [Description("АСО оснащен вторым монитором")]
        SecondaryScreen                     = 65,
        [Description("АСО оборудован монетоприемником")]
        HasCoinSolve                        = 70,
        [Description("Ошибка инициализации монетоприемника")]
        CoinSolveInitError                  = 77,
        [Description("АСО оборудован хоппером монет")]
        HasCoinHopper                       = 78,
        [Description("В хоппере мало монет")]
        CoinHopperIsEmpty                   = 79,
        [Description("АСО работает в фискальном режиме")]
        FiscalMode                          = 80,
        [Description("Обнаружено вредоносное ПО")]
        DetectedVirus                       = 87,
        [Description("Работает сторожевой таймер")]
        WatchDog                            = 90,
        [Description("АСО оборудован диспенсером купюр")]
        HasDispenser                        = 91,
        [Description("АСО принимает банковские карты")]
        HasCashless                         = 92,

        [Description("У агента недостаточно средств")]
        NotEnoughMoney                      = 100,
        [Description("Работа терминала приостановлена по сигналу сервера")]
        Stopped                             = 101,
        /// <summary>
        /// The counts of 5 and 3 appear only in the description texts. Nothing in this enum
        /// enforces them.
        /// </summary>
        [Description("5 или более последних попыток оплатить завершились неудачно")]
        FiveUnsuccessAttempts               = 160,
        [Description("3 или более платежей прошли без комиссии")]
        ThreeNoCommissionPayments           = 170,
        [Description("Перкрытие платежного интерфейса")]
        InterfaceOverlap                    = 180,
        [Description("Выполняется обновление прошивки купюроприемника")]
        BillAcceptorFirmwareUpdate          = 250,
        /// <summary>
        /// The fiscal connection modes use 402, 411 and 412, which are not consecutive.
        /// </summary>
        [Description("Подключен к ФС")]
        FiscalServerMode                    = 402,
        [Description("Подключен к ФискалСаппорт")]
        FiscalSupportMode                   = 411,
        [Description("Подключен к ферме Kit Online")]
        FiscalFarmMode                      = 412,
        /// <summary>
        /// Выставляется пока терминал не авторизовался в системе.
        /// Пока статус 1000 висит на терминале, платежи проходить не смогут т.к. ему еще не выданы табели.
        /// </summary>
        [Description("Терминал не авторизован в системе")]
        NotAuthorize                        = 1000,
        /// <summary>
        /// Выставляется, когда на аппарате скопилось 3 или более непроведенных платежей и они есть в журнале.
        /// Накопившиеся платежи могут говорить об отсутствии связи с сервером.
        /// </summary>
        [Description("Накопил 3 или более непроведенных платежей")]
        ThreeNotSendedPayments              = 1010,
        /// <summary>
        /// 13 falls among the printer values even though it is declared last.
        /// </summary>
        [Description("Тест принтера завершен")]
        PrinterTestComplete                 = 13,
        /// <summary>
        /// 28 follows the bill acceptor range of 22 to 27.
        /// </summary>
        [Description("Купюра уложена в стэкер")]
        BillAcceptorBillStacked             = 28
    }
}
