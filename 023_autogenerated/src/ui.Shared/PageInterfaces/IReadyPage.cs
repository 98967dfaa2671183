namespace ui.Shared.PageInterfaces
{
    using System.Collections.Generic;
    using System.Windows.Documents;

    using GUIModel.Model;

    /// <summary>
    /// Платеж на счет готов.
    /// </summary>
    public interface IReadyPage : IConfirmationPage
    {
        /// <summary>
        /// Задать сумму.
        /// </summary>
        /// <param name="sum">
        /// Сумма.
        /// </param>
        void SetSum(decimal sum);

        /// <summary>
        /// Задает текст квитанции.
        /// </summary>
        /// <param name="paragraphs">
        /// Список параграфов в квитанции.
        /// </param>
        void SetReceiptText(IEnumerable<Paragraph> paragraphs);

        /// <summary>
        /// Задает поставщиков в зоне прочих популярных.
        /// </summary>
        /// <param name="providers">
        /// Поставщики.
        /// </param>
        void SetPopulars(IEnumerable<ProviderElement> providers);
    }
}
