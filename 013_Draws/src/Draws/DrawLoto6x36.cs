using System;
using BellaTro.Enums;
using BellaTro.RequestResponse;

namespace BellaTro.Draws {
    /// <summary>
    /// Тиражная лотерея (6, 36)
    /// </summary>
    public class DrawLoto6x36 : BingoDraw {
        /// <summary>
        /// Reports Loto6x36. This is a BingoDraw, not a LotoDraw, so it has a field size but no
        /// combination length limits.
        /// </summary>
        public override NormeVoGame Game {
            get { return NormeVoGame.Loto6x36; }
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
        public DrawLoto6x36(long drawNumber, DateTime drawTime, DateTime saleStop, decimal minPrice, decimal[] jackpot)
            : base(drawNumber, drawTime, saleStop, minPrice, jackpot) { }

        /// <summary>
        /// Размер игрового поля.
        /// </summary>
        public int FieldSize { get { return 36; } }

        /// <summary>
        /// Задать билеты со сроком погашения
        /// </summary>
        /// <param name="ticketsString">Строка с билетами</param>
        override public void SetTickets(string ticketsString) {
            // Parser errors, including those thrown while disposing, are caught so a malformed
            // string never escapes.
            try {
                using (var response = new NormeVoResponseParser(ticketsString)) {
                    // Tickets is replaced as a whole, never merged with a previous value.
                    Tickets = response.GetTickets();
                }
            }
            catch (Exception) {
                // On any parse failure Tickets becomes null, discarding earlier tickets. Readers
                // must expect null.
                Tickets = null;
            }
        }
    }
}
