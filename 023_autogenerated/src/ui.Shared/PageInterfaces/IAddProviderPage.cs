namespace ui.Shared.PageInterfaces
{
    using System;

    /// <summary>
    /// Страница добавления наименования поставщика.
    /// </summary>
    public interface IAddProviderPage : IPage
    {
        /// <summary>
        /// Наименование поставщика.
        /// </summary>
        string ProviderName { get; }

        /// <summary>
        /// Событие. Было нажатие кнопки добавить.
        /// </summary>
        event Action OnAddButtonClick;
    }
}
