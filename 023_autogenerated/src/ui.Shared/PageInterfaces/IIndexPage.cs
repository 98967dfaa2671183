namespace ui.Shared.PageInterfaces
{
    using System.Collections.Generic;

    using GUIModel.Model;

    /// <summary>
    /// Интерфейс стартовой страницы.
    /// </summary>
    public interface IIndexPage : IPage
    {
        /// <summary>
        /// Задает контактную информацию о поддержке.
        /// </summary>
        /// <param name="text">
        /// Текст контакта.
        /// </param>
        void SetSupportContacts(string text);

        /// <summary>
        /// Задает группы верхнего уровня.
        /// </summary>
        /// <param name="groups">
        /// Список групп.
        /// </param>
        void SetTopLevelGroups(IList<GUIElement> groups);

        /// <summary>
        /// Задает популярных поставщиков.
        /// </summary>
        /// <param name="providers">
        /// Список поставщиков.
        /// </param>
        void SetTopProviders(IList<GUIElement> providers);

        /// <summary>
        /// Задает праздничный фон.
        /// </summary>
        void SetHolidayBackground();
    }
}
