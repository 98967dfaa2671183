namespace ui.Shared.Structs
{
    /// <summary>
    /// Позиция кнопки на панели навигации.
    /// </summary>
    public enum NavigationBarButtonPosition
    {
        /// <summary>
        /// Слева.
        /// </summary>
        Left = 0,

        /// <summary>
        /// По-центру.
        /// </summary>
        Center = 1,

        /// <summary>
        /// Справа.
        /// </summary>
        Right = 2
    }
}
