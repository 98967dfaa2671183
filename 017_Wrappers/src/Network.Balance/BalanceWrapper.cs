using System.Text.RegularExpressions;
using Helpers.Converters;
using Network.Types;

namespace Network.Balance
{
    /// <summary>
    /// Баланс SIM-карты из ответа оператора на USSD-запрос: первое число в тексте +CUSD
    /// </summary>
    public class BalanceWrapper
    {
        private static readonly Regex CusdText = new Regex("\\+CUSD:[^\"]*\"([^\"]*)\"", RegexOptions.IgnoreCase);

        private static readonly Regex Amount = new Regex(@"-?\d+([.,]\d+)?");

        public BalanceWrapper(CellularProviderEnum provider, string ussdAnswer)
        {
            Balance = decimal.MinValue;
            var text = CusdText.Match(ussdAnswer ?? string.Empty);
            var amount = Amount.Match(text.Groups[1].Value);
            if (text.Success && amount.Success)
            {
                Balance = DecimalParser.Parse(amount.Value);
            }
        }

        /// <summary>
        /// Баланс; decimal.MinValue, если его не удалось прочесть
        /// </summary>
        public decimal Balance { get; private set; }
    }
}
