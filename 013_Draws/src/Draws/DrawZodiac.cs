using System;
using System.Collections.Generic;
using BellaTro.Enums;
using BellaTro.RequestResponse;

namespace BellaTro.Draws {
    /// <summary>
    /// Тиражная лотерея (1, 12)
    /// </summary>
    public class DrawZodiac : LotoDraw {
        /// <summary>
        /// Reports Zodiac. The base Image property derives "Zodiac.png" from this member name.
        /// </summary>
        public override NormeVoGame Game {
            // Field of 12 with exactly one pick, since the maximum length equals the minimum.
            get { return NormeVoGame.Zodiac; }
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
        public DrawZodiac(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }

        /// <summary>
        /// Размер игрового поля.
        /// </summary>
        public int FieldSize { get { return 12; } }

        /// <summary>
        /// Минимальная длина комбинации.
        /// </summary>
        public int MinCombinationLength { get { return 1; } }

        /// <summary>
        /// Максимальная длина комбинации.
        /// </summary>
        public int MaxCombinationLength { get { return MinCombinationLength; } }

        /// <summary>
        /// Предыдущие тиражи и их ДАТЫ, каждый 6-й день.
        /// </summary>
        public Dictionary<long, DateTime> OtherDraws { get; private set; }

        /// <summary>
        /// Задать зодиак
        /// </summary>
        /// <param name="addInfo">Дополнительная информация, которую нужно разобрать</param>
        public virtual void SetDraws(string addInfo) {
            // Any exception from building, reading or disposing the parser is swallowed.
            try {
                using (var response = new NormeVoResponseParser(addInfo)) {
                    // Only the OTHERDRAWS entry is read, as draw number to date.
                    OtherDraws = response.GetDrawsDict("OTHERDRAWS");
                }
            }
            catch (Exception) {
                // A failed parse overwrites earlier draws with null.
                OtherDraws = null;
            }
        }

        /// <summary>
        /// Задать зодиак
        /// </summary>
        /// <param name="draws">Тиражи, которые получены с сервера</param>
        public virtual void SetDraws(Dictionary<long, DateTime> draws) {
            // Keeps the caller's reference without copying; null is allowed.
            OtherDraws = draws;
        }
    }
}
