/*
 * Serializable record of one subject on a check: name, phone and sum.
 */
using System;

namespace ClientServer
{
    [Serializable]
    public class FiscalSubject
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public decimal Sum { get; set; }
    }
}
