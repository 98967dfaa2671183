using System;
using BellaTro.Enums;
using BellaTro.Helpers;

namespace BellaTro.Draws {
    /// <summary>
    /// Базовый класс тиража
    /// </summary>
    public class NormeVoBaseDraw {
        //номер тиража
        public long DrawNumber { get; private set; }
        // дата тиража
        public DateTime DrawTime { get; private set; }
        // дата и время остановки продаж
        public DateTime SaleStop { get; private set; }
        // мин. ставка
        public decimal MinPrice { get; private set; }
        // джекпот [руб]
        public decimal[] Jackpot { get; private set; }
        // имя файла картинки
        public string Image { get { return string.Format("{0}.png", Game.ToString()); } }

        // игра
        public virtual NormeVoGame Game { get { return NormeVoGame.None; } }
        // игра активна и отробатывается
        public virtual bool IsActive { get { return false; } }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="drawNumber">Тираж.</param>
        /// <param name="drawTime">Дата, время тиража.</param>
        /// <param name="saleStop">Дата и время остановки продажи.</param>
        /// <param name="minPrice">Минимальная цена комбинации.</param>
        /// <param name="jackpot">Джекпот, руб.</param>
        public NormeVoBaseDraw(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot) {
            // No validation is done here: any number, either date order, and a zero or negative
            // price are all stored as given.
            DrawNumber = drawNumber;
            DrawTime = drawTime;
            SaleStop = saleStop;
            MinPrice = minPrice;
            // The array reference is kept, not copied, and may be null. Changes the caller makes
            // to it later are visible through Jackpot.
            Jackpot = jackpot;
        }

        /// <summary>
        /// Обновление тиража
        /// </summary>
        public virtual bool NeedUpdate {
            // Becomes true once sales have stopped and stays true, because nothing here changes
            // SaleStop.
            get {
                // Current UTC is converted to Moscow time before comparing, so SaleStop must hold
                // Moscow time. The comparison is inclusive: at exactly SaleStop the result is
                // already true.
                return (TimeHelper.MoscowTime(DateTime.UtcNow) >= SaleStop);
            }
        }
    }
}
