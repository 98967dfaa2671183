namespace ui.Shared.Structs.AdminMenu
{
    using System.ComponentModel;

    /// <summary>
    /// Кнопка управления для меню администратора.
    /// </summary>
    public enum ControlButton
    {
        /// <summary>
        /// Выход.
        /// </summary>
        [Description("Завершить программу")]
        Exit,

        /// <summary>
        /// Закрыть.
        /// </summary>
        [Description("Выход из меню")]
        Close,

        /// <summary>
        /// Обновить.
        /// </summary>
        [Description("Запустить обновление")]
        Update,

        /// <summary>
        /// Запуск конфигуратора.
        /// </summary>
        [Description("Запустить конфигуратор")]
        LaunchConfigurator,

        /// <summary>
        /// Перезапуск.
        /// </summary>
        [Description("Перезапуск")]
        Restart,

        /// <summary>
        /// Удаление настроек.
        /// </summary>
        [Description("Удалить настройки")]
        DeleteSettings,
    }
}
