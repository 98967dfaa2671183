/*
 * Tallies banknotes and coins taken in since the last encashment, with one detail per money type
 * and nominal. AddMoney adds one note or coin at a time. The count and sum properties are
 * recomputed from Details on every read, and TotalSum adds the banknote and coin sums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Finances.Payments.Model;

namespace Core.Finances.Encashments.Model
{
    public class CurrentEncashment
    {
        public List<CurrentEncashmentDetail> Details { get; set; }

        public CurrentEncashment()
        {
            this.Details = new List<CurrentEncashmentDetail>();
        }

        public int BanknoteCount
        {
            get
            {
                return this.Details.Where(x => x.MoneyType == MoneyTypeEnum.Banknote).Sum(x => x.Count);
            }
        }

        public int BanknoteSum
        {
            get
            {
                return this.Details.Where(x => x.MoneyType == MoneyTypeEnum.Banknote).Sum(x => x.Sum);
            }
        }

        public int CoinCount
        {
            get
            {
                return this.Details.Where(x => x.MoneyType == MoneyTypeEnum.Coin).Sum(x => x.Count);
            }
        }

        public int CoinSum
        {
            get
            {
                return this.Details.Where(x => x.MoneyType == MoneyTypeEnum.Coin).Sum(x => x.Sum);
            }
        }

        public CurrentEncashmentDetail AddMoney(MoneyTypeEnum type, int nominal)
        {
            // Two 100 banknotes give one detail with Count 2 and Sum 200, not two details.
            CurrentEncashmentDetail detail = this.Details.FirstOrDefault(x => x.MoneyType == type && x.Nominal == nominal);
            if (detail == null)
            {
                detail = new CurrentEncashmentDetail()
                {
                    MoneyType = type,
                    Nominal = nominal
                };
                this.Details.Add(detail);
            }
            detail.Count++;
            // The signature is recomputed after each increment, so it matches the current count.
            detail.Signature = EncashmentSigner.GetSignature(detail);
            return detail;
        }

        public Boolean IsEmpty
        {
            get { return Details.Count == 0; }
        }

        public int TotalSum
        {
            get {return BanknoteSum + CoinSum; }
        }
    }
}
