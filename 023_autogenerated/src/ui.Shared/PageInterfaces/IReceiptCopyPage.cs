namespace ui.Shared.PageInterfaces
{
    using System;

    /// <summary>
    /// Страница запроса на дубликат чека.
    /// </summary>
    public interface IReceiptCopyPage : IPage
    {
        /// <summary>
        /// Свойство. Получает номер.
        /// </summary>
        string Number { get; }

        /// <summary>
        /// Свойство. Получает дату.
        /// </summary>
        DateTime Date { get; }
    }
}
