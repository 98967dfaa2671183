using System;
using BellaTro.Enums;

namespace BellaTro.Draws {
    /// <summary>
    /// Тиражная лотерея (12,24)
    /// </summary>
    public class DrawLoto12x24 : LotoDraw {
        /// <summary>
        /// Reports Loto12x24 instead of the base None. The base Image property derives
        /// "Loto12x24.png" from the member name.
        /// </summary>
        public override NormeVoGame Game {
            // Exactly 12 of 24 numbers: the minimum and maximum lengths are equal, so there is a
            // single length.
            get { return NormeVoGame.Loto12x24; }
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
        public DrawLoto12x24(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }

        /// <summary>
        /// Размер игрового поля.
        /// </summary>
        public int FieldSize { get { return 24; } }

        /// <summary>
        /// Минимальная длина комбинации.
        /// </summary>
        public int MinCombinationLength { get { return 12; } }

        /// <summary>
        /// Максимальная длина комбинации.
        /// </summary>
        public int MaxCombinationLength { get { return MinCombinationLength; } }
    }
}
