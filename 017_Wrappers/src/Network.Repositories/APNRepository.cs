using Network.Types;

namespace Network.Repositories
{
    public static class APNRepository
    {
        /// <summary>
        /// Строка инициализации модема с точкой доступа оператора
        /// </summary>
        public static string GetAPNString(CellularProviderEnum provider)
        {
            switch (provider)
            {
                case CellularProviderEnum.MTS:
                    return "AT+CGDCONT=1,\"IP\",\"internet.mts.ru\"";
                case CellularProviderEnum.Megafon:
                    return "AT+CGDCONT=1,\"IP\",\"internet\"";
                case CellularProviderEnum.Beeline:
                    return "AT+CGDCONT=1,\"IP\",\"internet.beeline.ru\"";
                case CellularProviderEnum.Tele2:
                    return "AT+CGDCONT=1,\"IP\",\"internet.tele2.ru\"";
                default:
                    return string.Empty;
            }
        }
    }
}
