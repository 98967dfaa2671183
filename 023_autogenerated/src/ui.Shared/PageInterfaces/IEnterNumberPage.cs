namespace ui.Shared.PageInterfaces
{
    using System;

    using GUIModel.Model;

    /// <summary>
    /// Интерфейс страницы ввода номера телефона или телефона.
    /// </summary>
    public interface IEnterNumberPage : IPage
    {
        /// <summary>
        /// Задает провайдера.
        /// </summary>
        /// <param name="provider">
        /// Провайдер.
        /// </param>
        void SetProvider(ProviderElement provider);

        /// <summary>
        /// Свойство. Получает и задает номер.
        /// </summary>
        string Number { get; set; }

        /// <summary>
        /// Событие. Происходит, когда телефон заполнен.
        /// </summary>
        event Action<string> OnPhoneIsFilled;

        /// <summary>
        /// Запрашивает подтверждение действия.
        /// </summary>
        /// <param name="message">
        /// Сообщение.
        /// </param>
        /// <param name="button1Text">
        /// Текст на кнопке 1.
        /// </param>
        /// <param name="button2Text">
        /// Текст на кнопке 2.
        /// </param>
        /// <returns>
        /// Результат действия от пользователя.
        /// </returns>
        bool ConfirmAction(string message, string button1Text, string button2Text);

        /// <summary>
        /// Выводит предупреждение.
        /// </summary>
        /// <param name="message">
        /// Сообщение.
        /// </param>
        void Warning(string message);

        /// <summary>
        /// Увеличивает кнопки.
        /// </summary>
        void SetIncreasedButtons();
    }
}
