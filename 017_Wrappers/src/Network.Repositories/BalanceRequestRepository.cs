using Network.Types;

namespace Network.Repositories
{
    public static class BalanceRequestRepository
    {
        /// <summary>
        /// USSD-запрос баланса оператора
        /// </summary>
        public static string GetBalanceRequestNumber(CellularProviderEnum provider)
        {
            switch (provider)
            {
                case CellularProviderEnum.MTS:
                case CellularProviderEnum.Megafon:
                    return "*100#";
                case CellularProviderEnum.Beeline:
                    return "*102#";
                case CellularProviderEnum.Tele2:
                    return "*105#";
                default:
                    return string.Empty;
            }
        }
    }
}
