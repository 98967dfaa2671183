using System;
using BellaTro.Enums;

namespace BellaTro.Draws {
    /// <summary>
    /// Тиражная лотерея «Дуэль» (2 из 26 и 2 из 26) <see cref="NormeVoGame.Duel"/>
    /// </summary>
    public class DrawDuel : LotoDraw {
        public override NormeVoGame Game {
            get { return NormeVoGame.Duel; }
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
        public DrawDuel(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }

        /// <summary>
        /// Размер игрового поля.
        /// </summary>
        public int FieldSize1 { get { return 26; } }

        /// <summary>
        /// Размер игрового поля.
        /// </summary>
        public int FieldSize2 { get { return 26; } }

        /// <summary>
        /// Минимальная длина комбинации.
        /// </summary>
        public int MinCombinationLength1 { get { return 2; } }

        /// <summary>
        /// Минимальная длина комбинации.
        /// </summary>
        public int MinCombinationLength2 { get { return 2; } }

        /// <summary>
        /// Максимальная длина комбинации.
        /// </summary>
        public int MaxCombinationLength1 { get { return 10; } }

        /// <summary>
        /// Максимальная длина комбинации.
        /// </summary>
        public int MaxCombinationLength2 { get { return 10; } }
    }
}
