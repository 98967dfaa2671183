/*
 * Terminal control commands, each with a Russian description. They cover time synchronization,
 * authorization, sending payments, encashments, checks, logs and hardware info, and loading
 * providers, banners, commissions and lists. They also cover stopping, resuming, updating,
 * restarting, resetting and shutting down the terminal.
 */
using System.ComponentModel;

namespace Core.Control.Commands {
    public enum Command {
        [Description("Синхронизация времени")]
        TimeSynchronization = 0,
        [Description("Запрос авторизации")]
        Authorize,
        [Description("Отправка платежей")]
        SendPayments,
        [Description("Пинг")]
        Ping,
        [Description("Пинг(СтоЛото)")]
        NormeVoSmartPing,
        [Description("Отправка инкассаций")]
        SendEncashments,
        [Description("Запрос реквизитов")]
        GetRequisites,
        [Description("Отправка информации об оборудовании")]
        SendHardwareInfo,
        [Description("Загрузка комиссий")]
        CommissionsLoading,
        [Description("Запрос недоступных провайдеров")]
        GetNotAvailableProviders,
        [Description("Запрос кастомных провайдеров")]
        GetCustomProviders,
        [Description("Запрос третьей кнопки")]
        GetThirdButton,
        [Description("Запрос топовых провайдеров")]
        GetTopProviders,
        [Description("Запрос словаря привязок")]
        GetBindingsDictionary,
        [Description("Запрос рекламных баннеров")]
        GetBanners,
        [Description("Остановить работу терминала")]
        StopTerminal,
        [Description("Остановить работу терминала")]
        RecommenceTerminal,
        [Description("Обновление")]
        Update,
        [Description("Откат обновления")]
        RecoilUpdate,
        [Description("Скриншот экрана")]
        Screenshot,
        [Description("Отправка логов на сервер")]
        SendLogsOnServer,
        [Description("Определение статусов")]
        DetermineExtendedStatuses,
        [Description("Включение/выключение монитора")]
        DisplayOnOff,
        [Description("SMS оповещение")]
        SMSNotification,
        [Description("Перезапуск ПО")]
        Restart,
        [Description("Выключение")]
        Shutdown,
        [Description("Перезагрузка")]
        Reset,
        [Description("Жесткая перезагрузка")]
        HardReset,
        [Description("Загрузка параметизированных тасков")]
        LoadParametrizedTasks,
        [Description("Прописать ZenneTro в реестр")]
        WriteInRegistry,
        [Description("Загрузить глобальный белый список")]
        LoadGlobalWhiteList,
        [Description("Отправка чеков")]
        SendChecks,
        [Description("Передергивание купюроприемника")]
        ResetBillValidator,
        [Description("Дополнительные параметры работы терминала")]
        GetTerminalWorkParams
    }
}
