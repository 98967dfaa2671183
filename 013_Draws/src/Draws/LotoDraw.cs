using System;

namespace BellaTro.Draws {
    /// <summary>
    /// Тираж лотереи, где игрок сам выбирает комбинацию
    /// </summary>
    public class LotoDraw : NormeVoBaseDraw {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="drawNumber">Тираж.</param>
        /// <param name="drawTime">Дата, время тиража.</param>
        /// <param name="saleStop">Дата и время остановки продажи.</param>
        /// <param name="minPrice">Минимальная цена комбинации.</param>
        /// <param name="jackpot">Джекпот, руб.</param>
        public LotoDraw(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }

        /// <summary>
        /// Допустимое число тиражей подряд для одной ставки
        /// </summary>
        public int[] MultipleDraws { get; set; } = { 1 };

        /// <summary>
        /// Допустимые множители ставки
        /// </summary>
        public int[] Multiplier { get; set; } = { 1 };
    }
}
