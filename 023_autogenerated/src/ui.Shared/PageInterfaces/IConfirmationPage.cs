namespace ui.Shared.PageInterfaces
{
    using System.Collections.Generic;

    using GUIModel.Model;

    /// <summary>
    /// Страница подтверждения.
    /// </summary>
    public interface IConfirmationPage : IPage
    {
        /// <summary>
        /// Задает поставщика.
        /// </summary>
        /// <param name="provider">
        /// Поставщик.
        /// </param>
        void SetProvider(ProviderElement provider);

        /// <summary>
        /// Задает форматированный номер счета или телефона.
        /// </summary>
        /// <param name="number">
        /// Форматированный номер счета или телефона.
        /// </param>
        void SetFormattedNumber(string number);

        /// <summary>
        /// Задает дополнительные поля.
        /// </summary>
        /// <param name="fields">
        /// Словарь с параметрами дополнительных полей.
        /// </param>
        void SetFields(Dictionary<string, string> fields);
    }
}
