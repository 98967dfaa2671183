using System;
using Core.Finances.Payments.Model;

namespace Core.Finances.Encashments.Model
{
    /// <summary>
    /// Разбивка по имеющимся в терминале банкнотам и монетам, подлежащим инкассации
    /// </summary>
    public class EncashmentDetail
    {
        /// <summary>
        /// Тип денег (банкнота/монета)
        /// </summary>
        public MoneyTypeEnum MoneyType { get; set; }

        /// <summary>
        /// Номинал
        /// </summary>
        public Int32 Nominal { get; set; }

        /// <summary>
        /// Количество купюр/монет для инкассации
        /// </summary>
        public Int32 Count { get; set; }

        /// <summary>
        /// Сумма для инкассации
        /// </summary>
        public Int32 Sum
        {
            // Computed on every read and never stored. For example, nominal 100 with count 7 gives
            // 700.
            get
            {
                return Nominal*Count;
            }
        }

        public override String ToString()
        {
            return String.Format("MoneyType={0}, Nominal={1}, Count={2}", MoneyType, Nominal, Count);
        }
    }
}
