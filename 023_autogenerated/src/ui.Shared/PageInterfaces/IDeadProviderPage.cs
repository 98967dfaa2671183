namespace ui.Shared.PageInterfaces
{
    using GUIModel.Model;

    /// <summary>
    /// Интерфейс страницы с информацией о недоступном провайдере.
    /// </summary>
    public interface IDeadProviderPage : IPage
    {
        /// <summary>
        /// Отобразить недоступного поставщика.
        /// </summary>
        /// <param name="provider">
        /// Поставщик.
        /// </param>
        /// <param name="message">
        /// Сообщение, почему недоступен.
        /// </param>
        void SetDeadProvider(ProviderElement provider, string message);
    }
}
