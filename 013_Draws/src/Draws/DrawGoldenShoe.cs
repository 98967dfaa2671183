using System;
using BellaTro.Enums;

namespace BellaTro.Draws {
    /// <summary>
    /// Тиражная лотерея «Золотая подкова» <see cref="NormeVoGame.GoldenShoe"/>
    /// </summary>
    public class DrawGoldenShoe : BingoDraw {
        public override NormeVoGame Game {
            get { return NormeVoGame.GoldenShoe; }
        }

        /// <summary>
        /// Активен ли тираж
        /// </summary>
        public override bool IsActive { get { return true; } }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="drawNumber">Тираж.</param>
        /// <param name="drawTime">Дата, время тиража.</param>
        /// <param name="saleStop">Дата и время остановки продажи.</param>
        /// <param name="minPrice">Минимальная цена комбинации.</param>
        /// <param name="jackpot">Джекпот, руб.</param>
        public DrawGoldenShoe(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }
    }
}
