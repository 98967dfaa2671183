/*
 * Serializable check subject like FiscalSubject, with a separate CashlessSum next to Sum.
 */
using System;

namespace ClientServer
{
    [Serializable]
    public class FiscalSubject2
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public decimal Sum { get; set; }
        public decimal CashlessSum { get; set; }
    }
}
