/*
 * Builds an unsaved archive record from the current tally. It copies the banknote rows, the coin
 * rows or both, according to the collection type, and adds up the counts and amounts for each
 * kind. Rows of any other money type are skipped.
 */
using Core.Finances.Encashments.Model;
using Core.Finances.Payments.Model;

namespace Core.Finances.Encashments
{
    /// <summary>
    /// Конструктор инкассаций.
    /// </summary>
    public static class EncashmentBuilder
    {
        /// <summary>
        /// Построение инкассации.
        /// </summary>
        /// <param name="current">Состояние инкассации аппарата.</param>
        /// <param name="type">Тип инкассации.</param>
        /// <returns>Инкассация.</returns>
        public static Encashment BuildEncashment(CurrentEncashment current, EncashmentTypeEnum type)
        {
            // EncashmentProvider.AddEncashment replaces this Signature after the database assigns
            // the Id. The Id is not set here.
            var encashment = new Encashment { EncashmentDate = System.DateTime.Now, Signature = "Signature" };

            foreach (var detail in current.Details)
            {
                // Случай купюроприемника.
                if (detail.MoneyType == MoneyTypeEnum.Banknote && (type == EncashmentTypeEnum.OnlyBillAcceptor || type == EncashmentTypeEnum.Full))
                {
                    encashment.Details.Add(new EncashmentDetail { MoneyType = detail.MoneyType, Nominal = detail.Nominal, Count = detail.Count });
                    encashment.BanknoteCount += detail.Count;
                    // Example: under Full, banknote rows 500×2 and 100×1 give BanknoteCount 3 and
                    // BanknoteSum 500×2+100×1 = 1100.
                    encashment.BanknoteSum += (detail.Count * detail.Nominal);
                }

                // Случай монетоприемника.
                if (detail.MoneyType == MoneyTypeEnum.Coin && (type == EncashmentTypeEnum.OnlyCoinAcceptor || type == EncashmentTypeEnum.Full))
                {
                    encashment.Details.Add(new EncashmentDetail { MoneyType = detail.MoneyType, Nominal = detail.Nominal, Count = detail.Count });
                    encashment.CoinCount += detail.Count;
                    // Coin totals accumulate the same way. Both totals stay 0 when no row of that
                    // kind matches.
                    encashment.CoinSum += (detail.Count * detail.Nominal);
                }
            }

            return encashment;
        }
    }
}
