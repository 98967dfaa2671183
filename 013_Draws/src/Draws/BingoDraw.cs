using System;
using System.Collections.Generic;
using BellaTro.RequestResponse;

namespace BellaTro.Draws {
    /// <summary>
    /// Тираж бинго-лотереи: продаются заранее зарезервированные за терминалом билеты
    /// </summary>
    public class BingoDraw : NormeVoBaseDraw {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="drawNumber">Тираж.</param>
        /// <param name="drawTime">Дата, время тиража.</param>
        /// <param name="saleStop">Дата и время остановки продажи.</param>
        /// <param name="minPrice">Минимальная цена комбинации.</param>
        /// <param name="jackpot">Джекпот, руб.</param>
        public BingoDraw(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }

        /// <summary>
        /// Зарезервированные билеты: идентификатор - числа билета
        /// </summary>
        public Dictionary<string, string> Tickets { get; protected set; }

        /// <summary>
        /// Следующие тиражи и их даты
        /// </summary>
        public Dictionary<long, DateTime> OtherDraws { get; private set; }

        /// <summary>
        /// Задать билеты из ответа на резервирование
        /// </summary>
        /// <param name="ticketsString">Строка с билетами</param>
        public virtual void SetTickets(string ticketsString) {
            try {
                using (var response = new NormeVoResponseParser(ticketsString)) {
                    Tickets = response.GetTickets();
                }
            }
            catch (Exception) {
                Tickets = null;
            }
        }

        /// <summary>
        /// Задать следующие тиражи
        /// </summary>
        /// <param name="addInfo">Дополнительная информация, которую нужно разобрать</param>
        public virtual void SetDraws(string addInfo) {
            try {
                using (var response = new NormeVoResponseParser(addInfo)) {
                    OtherDraws = response.GetDrawsDict("OTHERDRAWS");
                }
            }
            catch (Exception) {
                OtherDraws = null;
            }
        }
    }
}
