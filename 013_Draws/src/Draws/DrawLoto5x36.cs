using System;
using System.Collections.Generic;
using BellaTro.Enums;
using BellaTro.RequestResponse;

namespace BellaTro.Draws {
    /// <summary>
    /// Тиражная лотерея (5, 36)
    /// </summary>
    public class DrawLoto5x36 : LotoDraw {
        /// <summary>
        /// Reports Loto5x36. The base Image property derives "Loto5x36.png" from this member name.
        /// </summary>
        public override NormeVoGame Game {
            // The first field is 36 numbers with 5 to 11 picks. The second field is 4 numbers with
            // 1 to 4 picks.
            get { return NormeVoGame.Loto5x36; }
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
        public DrawLoto5x36(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }

        /// <summary>
        /// Размер игрового поля.
        /// </summary>
        public int FieldSize1 { get { return 36; } }

        /// <summary>
        /// Размер игрового поля.
        /// </summary>
        public int FieldSize2 { get { return 4; } }

        /// <summary>
        /// Минимальная длина комбинации.
        /// </summary>
        public int MinCombinationLength1 { get { return 5; } }

        /// <summary>
        /// Минимальная длина комбинации.
        /// </summary>
        public int MinCombinationLength2 { get { return 1; } }

        /// <summary>
        /// Максимальная длина комбинации.
        /// </summary>
        public int MaxCombinationLength1 { get { return 11; } }

        /// <summary>
        /// Максимальная длина комбинации.
        /// </summary>
        public int MaxCombinationLength2 { get { return FieldSize2; } }

        /// <summary>
        /// Предыдущие тиражи и их ДАТЫ, каждый 6-й день.
        /// </summary>
        public Dictionary<long, DateTime> OtherDraws { get; private set; }

        /// <summary>
        /// Задать суперлотерею
        /// </summary>
        /// <param name="addInfo">Дополнительная информация, которую нужно разобрать</param>
        public virtual void SetDraws(string addInfo) {
            // Any exception from building, reading or disposing the parser is swallowed, so this
            // call never throws on bad input.
            try {
                using (var response = new NormeVoResponseParser(addInfo)) {
                    // Reads only the OTHERDRAWS entry, mapping draw number to date.
                    OtherDraws = response.GetDrawsDict("OTHERDRAWS");
                }
            }
            catch (Exception) {
                // Failure replaces earlier data with null, so readers must treat null as having no
                // other draws.
                OtherDraws = null;
            }
        }

        /// <summary>
        /// Задать суперлотерею
        /// </summary>
        /// <param name="draws">Тиражи, которые получены с сервера</param>
        public virtual void SetDraws(Dictionary<long, DateTime> draws) {
            // Stores the reference as given with no copy or null check. The caller's later edits
            // are visible here.
            OtherDraws = draws;
        }
    }
}
