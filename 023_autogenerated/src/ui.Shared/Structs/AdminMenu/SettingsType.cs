namespace ui.Shared.Structs.AdminMenu
{
    using System.ComponentModel;

    /// <summary>
    /// Тип настроек для применения.
    /// </summary>
    public enum SettingsType
    {
        /// <summary>
        /// Zero is the default for an unset SettingsType. Unlike the other members, it has no
        /// Description attribute.
        /// </summary>
        None = 0,

        /// <summary>
        /// Авторизационные данные.
        /// </summary>
        [Description("Авторизационные данные")]
        AuthorizeData = 1,

        /// <summary>
        /// Настройки оборудования.
        /// </summary>
        [Description("Настройки оборудования")]
        Hardware = 2,

        /// <summary>
        /// Настройки сети.
        /// </summary>
        [Description("Настройки соединения с Интернет")]
        Network = 3,

        /// <summary>
        /// Настройки оборудования и сети.
        /// </summary>
        [Description("Настройки оборудования и соединения с Интернет")]
        HardwareAndNetwork = 4
    }
}
