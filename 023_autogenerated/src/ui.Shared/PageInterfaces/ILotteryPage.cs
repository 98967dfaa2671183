namespace ui.Shared.PageInterfaces
{
    /// <summary>
    /// Интерфейс страницы моментальных лотерей.
    /// </summary>
    public interface ILotteryPage : IPage
    {
        /// <summary>
        /// Свойство. Получает комбинацию.
        /// </summary>
        string Combination { get; }

        /// <summary>
        /// Свойство. Получает стоимость комбинации.
        /// </summary>
        decimal CombinationCost { get; }

        /// <summary>
        /// Свойство. Получает номер розыгрыша.
        /// </summary>
        long DrawNumber { get; }

        /// <summary>
        /// Свойство. Получает количество розыгрышей.
        /// </summary>
        int DrawsCount { get; }

        /// <summary>
        /// Свойство. Получает множитель.
        /// </summary>
        int Multiplier { get; }
    }
}
