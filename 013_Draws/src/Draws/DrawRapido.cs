using System;
using BellaTro.Enums;

namespace BellaTro.Draws {
    /// <summary>
    /// Тиражная лотерея (8, 20 + 4)
    /// </summary>
    public class DrawRapido : LotoDraw {
        /// <summary>
        /// Reports Rapido. The base Image property derives "Rapido.png" from this member name.
        /// </summary>
        public override NormeVoGame Game {
            // The first field is 20 numbers with exactly 8 picks, since its maximum equals its
            // minimum. The second field is 4 numbers with 1 to 4 picks.
            get { return NormeVoGame.Rapido; }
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
        public DrawRapido(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }

        /// <summary>
        /// Размер игрового поля.
        /// </summary>
        public int FieldSize1 { get { return 20; } }

        /// <summary>
        /// Размер игрового поля.
        /// </summary>
        public int FieldSize2 { get { return 4; } }

        /// <summary>
        /// Минимальная длина комбинации.
        /// </summary>
        public int MinCombinationLength1 { get { return 8; } }

        /// <summary>
        /// Минимальная длина комбинации.
        /// </summary>
        public int MinCombinationLength2 { get { return 1; } }

        /// <summary>
        /// Максимальная длина комбинации.
        /// </summary>
        public int MaxCombinationLength1 { get { return MinCombinationLength1; } }

        /// <summary>
        /// Максимальная длина комбинации.
        /// </summary>
        public int MaxCombinationLength2 { get { return FieldSize2; } }
    }
}
