using BellaTro.Enums;

namespace BellaTro.Helpers
{
    /// <summary>
    /// Вывод денег с баланса игрока: куда, сколько списать и сколько выдать
    /// </summary>
    public class CashOutHelper
    {
        public CashOutHelper(string account, decimal from, decimal to, NormeVoCashoutType cashOutType)
        {
            Account = account;
            From = from;
            To = to;
            CashOutType = cashOutType;
        }

        public string Account { get; private set; }

        public decimal From { get; private set; }

        public decimal To { get; private set; }

        public NormeVoCashoutType CashOutType { get; private set; }
    }
}
