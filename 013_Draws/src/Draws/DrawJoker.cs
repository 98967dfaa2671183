using System;
using BellaTro.Enums;

namespace BellaTro.Draws {
    /// <summary>
    /// Тиражная лотерея («Джокер») <see cref="NormeVoGame.Joker"/>
    /// </summary>
    public class DrawJoker : LotoDraw {
        /// <summary>
        /// Overrides the base None so this draw reports Joker. The base Image property builds
        /// "Joker.png" from this value, so renaming the enum member changes the expected file name.
        /// </summary>
        public override NormeVoGame Game {
            // Field of 52 numbers; a combination holds from 9 up to the whole field.
            get { return NormeVoGame.Joker; }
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
        public DrawJoker(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }

        /// <summary>
        /// Размер игрового поля по Тираж.
        /// </summary>
        public int FieldSize { get { return 52; } }

        /// <summary>
        /// Минимальная длина комбинации по Тираж.
        /// </summary>
        public int MinCombinationLength { get { return 9; } }

        /// <summary>
        /// Максимальная длина комбинации по Тиражу.
        /// </summary>
        public int MaxCombinationLength { get { return FieldSize; } }
    }
}
