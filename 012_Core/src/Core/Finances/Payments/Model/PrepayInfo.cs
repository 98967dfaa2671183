/*
 * Collects the payment being prepared: chosen provider, requisites, counted money and cashless
 * sum. Setting Amount to a positive value while a provider is set saves a snapshot through
 * IncompleteWrapper, and Clear resets everything and clears that saved record. AddMoneyToExtData
 * appends a banknote breakdown to ExtData.
 */
using Core.Finances.Incomplete;
using GUIModel.Model;

namespace Core.Finances.Payments.Model
{
    public class PrepayInfo
    {
        private decimal amount;
        private decimal cashlessSum;

        /// <summary>
        /// Провайдер
        /// </summary>
        public ProviderElement Provider { get; set; }

        /// <summary>
        /// Реквизиты
        /// </summary>
        public string Requisites { get; set; }

        /// <summary>
        /// Внесенная сумма
        /// </summary>
        public decimal Amount
        {
            get { return amount; }
            set 
            { 
                amount = value;
                // The snapshot passes AmountAll, CoinSum and CashlessSum rather than the value
                // just set, so Moneys and CashlessSum should be filled before Amount is assigned;
                // zero, a negative value or no Provider saves nothing.
                if (Provider != null && amount > 0)
                {
                    IncompleteWrapper.SaveIncompletePayment(Provider.GetId(), Requisites, AmountAll, CoinSum, CashlessSum);
                }
            }
        }

        /// <summary>
        /// Внесенная сумма
        /// </summary>
        public int AmountAll
        {
            // Derived from the counted pieces in Moneys and independent of the Amount field.
            get { return Moneys.TotalSum; }
        }

        /// <summary>
        /// Пересчитанные монеты
        /// </summary>
        public int CoinSum
        {
            get { return Moneys.GetMoneyTypeSum(MoneyTypeEnum.Coin); }
        }

        /// <summary>
        /// Сумма по банковским картам
        /// </summary>
        public decimal CashlessSum
        {
            get { return cashlessSum; }
            // Setting this alone saves no snapshot; only the Amount setter does.
            set { cashlessSum = value; }
        }

        /// <summary>
        /// Монеты и купюры
        /// </summary>
        public MoneySet Moneys { get; set; }

        /// <summary>
        /// Добавочные данные
        /// </summary>
        public string ExtData { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public PrepayInfo()
        {
            Moneys = new MoneySet();
            Requisites = string.Empty;
            ExtData = string.Empty;
        }

        /// <summary>
        /// Очистка
        /// </summary>
        public void Clear()
        {
            // Provider is nulled and Amount reset to 0 before the saved record is cleared, so the
            // Amount setter saves nothing here.
            this.Provider = null;
            this.Requisites = string.Empty;
            this.ExtData = string.Empty;
            this.Moneys = new MoneySet();
            this.Amount = 0;
            this.cashlessSum = 0;

            IncompleteWrapper.ClearIncompletePayment();
        }

        /// <summary>
        /// Only the 500, 1000, 2000 and 5000 nominals are reported; coins and other banknotes are
        /// left out.
        /// </summary>
        public void AddMoneyToExtData()
        {
            int banknote500 = Moneys.GetMoneyCount(MoneyTypeEnum.Banknote, 500);
            int banknote1000 = Moneys.GetMoneyCount(MoneyTypeEnum.Banknote, 1000);
            int banknote2000 = Moneys.GetMoneyCount(MoneyTypeEnum.Banknote, 2000);
            int banknote5000 = Moneys.GetMoneyCount(MoneyTypeEnum.Banknote, 5000);

            // Nothing is appended when none are present; two 1000 notes and one 5000 note add
            // banknotes=[1000-2;5000-1;]; and a second call appends the same text again.
            if (banknote500 + banknote1000 + banknote2000 + banknote5000 != 0)
            {
                string banknotes = "[";

                if (banknote500 != 0)
                    banknotes += string.Format("500-{0};", banknote500);

                if (banknote1000 != 0)
                    banknotes += string.Format("1000-{0};", banknote1000);

                if (banknote2000 != 0)
                    banknotes += string.Format("2000-{0};", banknote2000);

                if (banknote5000 != 0)
                    banknotes += string.Format("5000-{0};", banknote5000);

                banknotes += "]";

                ExtData += string.Format("banknotes={0};", banknotes);
            }
        }
    }
}
