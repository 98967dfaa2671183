using Network.Types;

namespace Network.Repositories
{
    public static class ProviderNameRepository
    {
        /// <summary>
        /// Оператор по ответу модема на +COPS? (в нижнем регистре)
        /// </summary>
        public static CellularProviderEnum GetProviderByName(string copsAnswer)
        {
            if (copsAnswer.Contains("mts"))
                return CellularProviderEnum.MTS;
            if (copsAnswer.Contains("megafon"))
                return CellularProviderEnum.Megafon;
            if (copsAnswer.Contains("beeline"))
                return CellularProviderEnum.Beeline;
            if (copsAnswer.Contains("tele2"))
                return CellularProviderEnum.Tele2;
            return CellularProviderEnum.Undefined;
        }
    }
}
