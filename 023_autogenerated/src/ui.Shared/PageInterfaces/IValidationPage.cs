namespace ui.Shared.PageInterfaces
{
    /// <summary>
    /// Страница проверки чека.
    /// </summary>
    public interface IValidationPage : IPage
    {
        /// <summary>
        /// Задает результат проверки чека успешным.
        /// </summary>
        /// <param name="message">
        /// Сообщение.
        /// </param>
        void SetSuccessResultValidation(string message);

        /// <summary>
        /// Задает результат проверки чека с ошибкой.
        /// </summary>
        /// <param name="message">
        /// Сообщение.
        /// </param>
        void SetErrorResultValidation(string message);

        /// <summary>
        /// Задает результат проверки чека неизвестным.
        /// </summary>
        void SetUnknownResultValidation();

        /// <summary>
        /// Добавляет кнопку вперед.
        /// </summary>
        void ShowNextButton();
    }
}
