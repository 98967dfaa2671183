namespace KitPos.Enums
{
    /// <summary>
    /// Типы команд безналичному ридеру
    /// </summary>
    public enum Command : byte
    {
        /// <summary>
        /// Эхо от хоста
        /// </summary>
        SetValue = 0x3D,

        /// <summary>
        /// Константы аналогично ПОС-методу ПОС0 и расширенная команда 
        /// </summary>
        GetValue = 0x3F,

        /// <summary>
        /// Константы. Ено равнозначно вызову метода ПОС71 
        /// </summary>
        StartSession = 0x24,

        /// <summary>
        /// Константы. Ено равнозначно вызову метода ПОС72 
        /// </summary>
        BreakSession = 0x58,

        /// <summary>
        /// Ответ на запрос
        /// </summary>
        Answer = 0x3E,

        /// <summary>
        /// Перезапуск ридера
        /// </summary>
        Reset = 0x7C,

        /// <summary>
        /// Внутренняя команда
        /// </summary>
        Debug = 0x7E
    }
}
