using System.ComponentModel;

namespace BellaTro.Enums {
    /// <summary>
    /// Список запросов в личном кабинете
    /// </summary>
    public enum NormeVoPlayerRequest {
        /// <summary>
        /// Регистрация/Логин
        /// </summary>
        [Description("Регистрация/Логин")]
        Login = 0x01,

        /// <summary>
        /// Изменение суммы в БД
        /// </summary>
        [Description("Изменение суммы в БД")]
        ChangeSum = 0x02,

        /// <summary>
        /// Изменение пароля
        /// </summary>
        [Description("Изменение пароля")]
        ChangePassword = 0x03,

        /// <summary>
        /// Список купленных билетов
        /// </summary>
        [Description("Список купленных билетов")]
        TicketsHistory = 0x04,

        /// <summary>
        /// Открыть билет
        /// </summary>
        [Description("Открыть билет")]
        OpenTicket = 0x05,
    }
}
