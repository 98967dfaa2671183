namespace ui.Shared.PageInterfaces
{
    using GUIModel.Model;

    /// <summary>
    /// Страница с поставщиком услуг.
    /// </summary>
    public interface IProvidersPage : IPage
    {
        /// <summary>
        /// Задает GUI элемент.
        /// </summary>
        /// <param name="element">
        /// Элемент.
        /// </param>
        /// <param name="hideDisabled">
        /// Скрывать неактивных поставщиков.
        /// </param>
        void SetElement(GUIElement element, bool hideDisabled);

        /// <summary>
        /// Задает предмет.
        /// </summary>
        /// <param name="name">
        /// Название предмета.
        /// </param>
        /// <param name="image">
        /// Изображение предмета.
        /// </param>
        void SetSubject(string name, string image);

        /// <summary>
        /// Очищает предмет.
        /// </summary>
        void ClearSubject();

        /// <summary>
        /// Включает кнопку назад, если она была выключена.
        /// </summary>
        void SetBackButton();

        /// <summary>
        /// Предупреждение.
        /// </summary>
        /// <param name="message">
        /// Сообщение.
        /// </param>
        void Warning(string message);
    }
}
