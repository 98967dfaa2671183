using System;
using BellaTro.Enums;

namespace BellaTro.Helpers
{
    /// <summary>
    /// Билет из истории игрока
    /// </summary>
    public class TicketHelper
    {
        public long TicketID { get; set; }

        public string TicketNumber { get; set; }

        public NormeVoGame GameType { get; set; }

        public string TicketImage { get { return string.Format("{0}.png", GameType); } }

        public long DrawNumber { get; set; }

        public DateTime DrawTime { get; set; }

        /// <summary>
        /// 0 - выигрыш ждет получения; 3 и 4 - билет проиграл или закрыт
        /// </summary>
        public int ResultCode { get; set; }

        public decimal WinSum { get; set; }

        public bool Closed { get; set; }

        public string Message { get; set; }
    }
}
