using System;

namespace ClientServer
{
    /// <summary>
    /// Позиция лотерейного чека, ждущего отправки на фискальный сервер (хранится в настройках)
    /// </summary>
    [Serializable]
    public class FiscalCheckPosition2
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public decimal Sum { get; set; }
        public decimal CashlessSum { get; set; }
    }
}
