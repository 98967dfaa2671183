using System;
using BellaTro.Enums;

namespace BellaTro.Draws {
    /// <summary>
    /// Тиражная лотерея (1, 0-9)
    /// </summary>
    public class DrawTop3 : LotoDraw {
        /// <summary>
        /// Reports Top3. The base Image property derives "Top3.png" from this member name.
        /// </summary>
        public override NormeVoGame Game {
            // Field of 10 values with exactly one pick, since the maximum length equals the
            // minimum.
            get { return NormeVoGame.Top3; }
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
        public DrawTop3(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }

        /// <summary>
        /// Размер игрового поля.
        /// </summary>
        public int FieldSize { get { return 10; } }

        /// <summary>
        /// Минимальная длина комбинации.
        /// </summary>
        public int MinCombinationLength { get { return 1; } }

        /// <summary>
        /// Максимальная длина комбинации.
        /// </summary>
        public int MaxCombinationLength { get { return MinCombinationLength; } }
    }
}
