using System;
using BellaTro.Enums;

namespace BellaTro.Draws {
    /// <summary>
    /// Тиражная лотерея «Жилищная лотерея» <see cref="NormeVoGame.House"/>
    /// </summary>
    public class DrawHouse : BingoDraw {
        public override NormeVoGame Game {
            get { return NormeVoGame.House; }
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
        public DrawHouse(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }
    }
}
