/*
 * Computes what remains of an amount after a mobile or card commission, and supplies matching
 * notice texts. Results are floored to hundredths: GetMobileAmountTo(10.01) gives
 * floor(950.95)/100 = 9.50.
 */
using System;
using BellaTro.Draws;

namespace BellaTro.Static
{
    public static class NormeVoCommission
    {
        private static readonly decimal MobileCommissionPercent = 5.0M;
        private static readonly decimal CardCommissionPercent = 3.0M;
        private static readonly decimal CardCommissionLimit = 80;

        public static string MobileText => $"Комиссия системы составит {MobileCommissionPercent}%";
        public static string CardText
        {
            get
            {
                var result = $"Комиссия системы составит {CardCommissionPercent}%";
                if (CardCommissionLimit > 0)
                    result += $", но не менее {CardCommissionLimit}руб.";
                return result;
            }
        }


        public static decimal GetMobileAmountTo(decimal amountFrom)
        {
            return Math.Floor(amountFrom * (100 - MobileCommissionPercent)) / 100;
        }

        public static decimal GetCardAmountTo(decimal amountFrom)
        {
            var result = Math.Floor(amountFrom * (100 - CardCommissionPercent)) / 100;
            // The card commission is never below CardCommissionLimit. For 1000 the percentage
            // leaves 970, a commission of only 30, so 920 is returned; from about 2667 upward the
            // percentage commission applies.
            if (amountFrom - result < CardCommissionLimit)
                return amountFrom - CardCommissionLimit;
            return result;
        }
    }
}
