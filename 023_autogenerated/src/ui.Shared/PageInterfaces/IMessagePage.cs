namespace ui.Shared.PageInterfaces
{
    /// <summary>
    /// Страница с сообщением.
    /// </summary>
    public interface IMessagePage : IPage
    {
        /// <summary>
        /// Задает сообщение.
        /// </summary>
        /// <param name="message">
        /// Сообщение.
        /// </param>
        void SetMessage(string message);
    }
}
