/*
 * Holds fixed ticket, win, entry and cashout bounds as static readonly fields; this class only
 * stores them and checks nothing. The last three fields are int, the rest decimal.
 */
namespace BellaTro.Static
{
    public static class NormeVoLimit
    {
        public static readonly decimal MaxTicketSum = 14999;
        public static readonly decimal MaxCashoutSum = 14999;
        public static readonly decimal MaxWinSum = 4999;
        public static readonly decimal MaxEnterSum = 14999;
        public static readonly decimal MinCashoutCardSum = 250;
        public static readonly decimal MinCashoutMobileSum = 10;
        public static readonly int MaxCashoutMoneySum = 5000;
        public static readonly int MinCashoutBalance = 50;
        public static readonly int MaxCoinNominal = 10;
    }
}
