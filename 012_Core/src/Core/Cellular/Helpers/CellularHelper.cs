using Core.Cellular.DEF;
using Core.Cellular.MNP;

namespace Core.Cellular.Helpers
{
    public static class CellularHelper
    {
        /// <summary>
        /// Идентификатор оператора для номера из 10 цифр: сначала перенесенные номера, затем план нумерации
        /// </summary>
        public static string GetProviderId(string phone)
        {
            string providerId = MNPWrapper.GetProviderByPhone(phone);
            if (string.IsNullOrEmpty(providerId))
            {
                int defCode = 0;
                providerId = DEFCodesWrapper.GetProviderByPhone(phone, ref defCode);
            }

            return string.IsNullOrEmpty(providerId) ? "unknown" : providerId;
        }
    }
}
