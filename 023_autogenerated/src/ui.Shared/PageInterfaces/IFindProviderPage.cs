namespace ui.Shared.PageInterfaces
{
    using System;
    using System.Collections.Generic;

    using GUIModel.Model;

    /// <summary>
    /// Интерфейс страницы поиска провайдера.
    /// </summary>
    public interface IFindProviderPage : IPage
    {
        /// <summary>
        /// Событие. Происходит, когда изменили строку для фильтации.
        /// </summary>
        event Action<string> OnFilterChanged;

        /// <summary>
        /// Задает список элементов.
        /// </summary>
        /// <param name="elements">
        /// Список элементов.
        /// </param>
        void SetElements(IList<GUIElement> elements);
    }
}
