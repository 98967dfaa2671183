namespace ui.Shared.Structs
{
    /// <summary>
    /// Номер кнопки.
    /// </summary>
    public enum ButtonNumberEnum
    {
        /// <summary>
        /// Первая.
        /// </summary>
        First = 0,

        /// <summary>
        /// Вторая.
        /// </summary>
        Second = 1,

        /// <summary>
        /// Третья.
        /// </summary>
        Third = 2
    }
}
