/*
 * Turns one commission row into Russian customer text, either as plain lines or as
 * CommissionTextDescription objects. Both methods handle the same cases. With no row they give a
 * zero-commission line, and a row without a profile gives one fixed-percentage line. A row with a
 * profile gives a line for each profile row that applies, then a line with the fixed percentage
 * and, when set, a coin surcharge line. The time used in these checks is fixed when the helper is
 * constructed.
 */
using System;
using System.Collections.Generic;
using Core.Finances.Commissions.Model;

namespace Core.Finances.Commissions
{
    internal class CommissionTextHelper
    {
        CommissionRow Commission { get; set; }

        DateTime CurrentDate { get; set; }

        public CommissionTextHelper(CommissionRow commission)
        {
            Commission = commission;
            // Captured once, so the text reflects the profile rows that applied when the helper
            // was built, not when the text is read.
            CurrentDate = DateTime.Now;
        }

        public List<String> GetText()
        {
            var result = new List<string>();
            // The currency suffix is a plain string, so the G5 specifier applied to it below has
            // no effect.
            string currencyType = "р.";

            if (Commission != null)
            {
                if (Commission.Profile != null)
                {
                    if (Commission.Profile.ProfileRows != null)
                    {
                        foreach (ProfileRow profRow in Commission.Profile.ProfileRows)
                        {
                            // A row is listed only if it applies at the midpoint of its own range
                            // at CurrentDate; for example, a 100 to 500 row is tested at 300.
                            if (profRow.IsExecute((profRow.FromAmount + profRow.ToAmount)/2, CurrentDate))
                            {

                                // G5 keeps five significant digits, so 14990 prints as is, but
                                // 149900 switches to exponent form, 1.499E+05.
                                string strRow = string.Format("Для платежа на сумму от {0:G5} до {1:G5} {2:G5} комиссия ", profRow.FromAmount, profRow.ToAmount, currencyType);
                                strRow += profRow.Commission("составляет ");
                                result.Add(strRow);
                            }
                        }
                    }
                    // The fixed percentage line is added after the profile rows, even when none of
                    // them was listed.
                    result.Add("В остальных случаях комиссия составляет " + String.Format("{0:G5}%", Commission.FixedCommission));

                    // A null or zero coin percentage adds no warning line.
                    if (Commission.Profile.CoinCommissionPercent != null
                        &&
                        Commission.Profile.CoinCommissionPercent != decimal.Zero)
                        result.Add(
                            String.Format(
                                "Внимание! При оплате МОНЕТАМИ взимается дополнительная комиссия в размере {0:G5}%",
                                Commission.Profile.CoinCommissionPercent));
                }
                else
                {
                    result.Add("Комиссия составляет " + String.Format("{0:G5}%", Commission.FixedCommission));
                }
            }
            else
            {
                result.Add("Комиссия 0% (не взимается)");
            }

            return result;
        }

        public List<CommissionTextDescription> GetCommissionTextDescription()
        {
            var descriptions = new List<CommissionTextDescription>();

            if (Commission != null)
            {
                if (Commission.Profile != null)
                {
                    if (Commission.Profile.ProfileRows != null)
                    {
                        foreach (ProfileRow profRow in Commission.Profile.ProfileRows)
                        {
                            // Uses the same midpoint test as GetText; an empty prefix is passed,
                            // so the description holds only the row's own commission wording.
                            if (profRow.IsExecute((profRow.FromAmount + profRow.ToAmount) / 2, CurrentDate))
                            {
                                CommissionTextDescription description =
                                    new CommissionTextDescription(profRow.FromAmount, 
                                    profRow.ToAmount,
                                    profRow.Commission(String.Empty));

                                descriptions.Add(description);
                            }
                        }
                    }

                    CommissionTextDescription additionalDescription = new CommissionTextDescription("В остальных случаях комиссия составляет " + String.Format("{0:G5}%", Commission.FixedCommission));
                    descriptions.Add(additionalDescription);

                    if (Commission.Profile.CoinCommissionPercent != null
                        &&
                        Commission.Profile.CoinCommissionPercent != decimal.Zero)
                        descriptions.Add(new CommissionTextDescription(
                                String.Format(
                                    "Внимание! При оплате МОНЕТАМИ взимается дополнительная комиссия в размере {0:G5}%",
                                    Commission.Profile.CoinCommissionPercent)));
                }
                else
                {
                    descriptions.Add(new CommissionTextDescription("Комиссия составляет " + String.Format("{0:G5}%", Commission.FixedCommission)));
                }
            }
            else
            {
                descriptions.Add(new CommissionTextDescription("Комиссия 0% (не взимается)"));
            }

            return descriptions;
        }
    }
}
