using System;

namespace ClientServer
{
    /// <summary>
    /// Позиция чека, ждущего отправки на фискальный сервер (хранится в настройках)
    /// </summary>
    [Serializable]
    public class FiscalCheckPosition
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public decimal Sum { get; set; }
    }
}
