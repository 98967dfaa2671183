namespace ui.Shared.Structs
{
    using System.ComponentModel;

    /// <summary>
    /// Тема интерфейса.
    /// </summary>
    public enum InterfaceTheme
    {
        /// <summary>
        /// Региональный.
        /// </summary>
        [Description("Региональный")]
        Regional = 1,

        /// <summary>
        /// Как у Qiwi.
        /// </summary>
        [Description("Киви")]
        Qiwi = 2
    }
}
