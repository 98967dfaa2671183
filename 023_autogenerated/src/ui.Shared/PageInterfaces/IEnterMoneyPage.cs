namespace ui.Shared.PageInterfaces
{
    using System.Collections.Generic;

    using Core.Finances.Commissions.Model;

    /// <summary>
    /// Страница ввода денег.
    /// </summary>
    public interface IEnterMoneyPage : IConfirmationPage
    {
        /// <summary>
        /// Задает сумму со всеми учетами (комиссия, агентская и т.д.).
        /// </summary>
        /// <param name="value">
        /// Значение суммы.
        /// </param>
        void SetAllSum(decimal value);

        /// <summary>
        /// Задает сумму (без учетов комиссии, агентской и т.д.).
        /// </summary>
        /// <param name="value">
        /// Значение суммы.
        /// </param>
        void SetSum(decimal value);

        /// <summary>
        /// Задает комиссию.
        /// </summary>
        /// <param name="value">
        /// Значение комиссии.
        /// </param>
        void SetCommission(decimal value);

        /// <summary>
        /// Задает ограничение по сумме платежа.
        /// </summary>
        /// <param name="minSum">
        /// Минимальная сумма.
        /// </param>
        /// <param name="maxSum">
        /// Максимальная сумма.
        /// </param>
        void SetPaymentSize(decimal minSum, decimal maxSum);

        /// <summary>
        /// Задает текст комиссий.
        /// </summary>
        /// <param name="lines">
        /// Лист с описаниями.
        /// </param>
        /// <param name="showCommission">
        /// Показывать комиссию.
        /// </param>
        void SetCommissionText(List<CommissionTextDescription> lines, bool showCommission);

        /// <summary>
        /// Задает текст информации для бесналичного поставщика.
        /// </summary>
        /// <param name="text">
        /// Текст информации.
        /// </param>
        void SetCashlessText(string text);
    }
}
