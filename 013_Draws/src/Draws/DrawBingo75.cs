using System;
using BellaTro.Enums;

namespace BellaTro.Draws {
    /// <summary>
    /// Тиражная лотерея «Бинго-75» <see cref="NormeVoGame.Bingo75"/>
    /// </summary>
    public class DrawBingo75 : BingoDraw {
        public override NormeVoGame Game {
            get { return NormeVoGame.Bingo75; }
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
        public DrawBingo75(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }
    }
}
