/*
 * Holds one stored payment row and renders it as the comma-separated text that PaymentSigner
 * hashes, so a change to ToString changes every signature computed afterwards.
 */
using System;

namespace Core.Finances.Payments.Model
{
    public class Payment
    {
        public long TransactionId { get; set; }
        public string ProviderId { get; set; }
        public string Account { get; set; }
        public decimal AmountAll { get; set; }
        public decimal Amount { get; set; }
        public DateTime PaymentDate { get; set; }
        public bool IsSended { get; set; }
        public string Comment { get; set; }
        public string ExtData { get; set; }
        public string Signature { get; set; }

        public override string ToString()
        {
            // Parts are not zero-padded, so 9 h 5 min prints as 9:5, and the time is placed before
            // the date.
            var time = string.Format("{0}:{1}:{2}.{3}", PaymentDate.Hour, PaymentDate.Minute, PaymentDate.Second, PaymentDate.Millisecond);
            var date = string.Format("{0}.{1}.{2}", PaymentDate.Day, PaymentDate.Month, PaymentDate.Year);
            var datetime = string.Format("{0} {1}", time, date);

            // Signature is left out; amounts use format #.## with commas turned into dots, so 12.5
            // prints as 12.5 and 0 prints as an empty string.
            return string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}", TransactionId, ProviderId, Account,
                                 AmountAll.ToString("#.##").Replace(",", "."),
                                 Amount.ToString("#.##").Replace(",", "."),
                                 datetime, IsSended, Comment, ExtData);
        }
    }
}
