/*
 * Record of one completed encashment: stored totals, a registration flag, a signature and
 * per-nominal details.
 */
using System;
using System.Collections.Generic;

namespace Core.Finances.Encashments.Model
{
    /// <summary>
    /// Инкассация
    /// </summary>
    public class Encashment
    {
        public long Id { get; set; }

        public DateTime EncashmentDate { get; set; }

        public bool IsRegistered { get; set; }

        public int BanknoteCount { get; set; }

        public int BanknoteSum { get; set; }

        public int CoinCount { get; set; }

        public int CoinSum { get; set; }
        
        public String Signature { get; set; }

        public List<EncashmentDetail> Details { get; set; }
        
        public Encashment()
        {
            this.Details = new List<EncashmentDetail>();
        }

        /// <summary>
        /// Computed from the stored sums, not from Details.
        /// </summary>
        public int TotalSum
        {
            get
            {
                return this.BanknoteSum + this.CoinSum;
            }
        }

        public override String ToString()
        {
            // Date parts are printed without zero padding, time before date, and the result
            // follows the totals in the output.
            String date = String.Format("{0}:{1}:{2}.{3} {4}.{5}.{6}",
                this.EncashmentDate.Hour, this.EncashmentDate.Minute, this.EncashmentDate.Second,
                this.EncashmentDate.Millisecond,
                this.EncashmentDate.Day, this.EncashmentDate.Month, this.EncashmentDate.Year);
            return String.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}",
                Id, IsRegistered, BanknoteCount, BanknoteSum, CoinCount, CoinSum, date);
        }
    }
}
