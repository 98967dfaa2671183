using System;
using Helpers.Tracing;

namespace Core.Cellular.MNP
{
    /// <summary>
    /// Определение оператора перенесенного номера (repository/MNP.db)
    /// </summary>
    public static class MNPWrapper
    {
        public static void Initialize()
        {
            try
            {
                var provider = new MNPProvider();
                if (provider.CreateDBIfNotExists() && !provider.TableIsExists("MNP"))
                {
                    Logs.Trace("БД перенесенных номеров пуста. Создаем таблицу.", TraceCategoryEnum.Core);
                    provider.CreateMNPTable();
                }
            }
            catch (Exception e)
            {
                Logs.Trace("MNPWrapper.Initialize()", e, TraceCategoryEnum.Core);
            }
        }

        /// <summary>
        /// Идентификатор оператора для перенесенного номера из 10 цифр; null, если номер не переносился
        /// </summary>
        public static string GetProviderByPhone(string phone)
        {
            try
            {
                return new MNPProvider().GetProviderId(phone);
            }
            catch (Exception e)
            {
                Logs.Trace("MNPWrapper.GetProviderByPhone(...)", e, TraceCategoryEnum.Core);
                return null;
            }
        }
    }
}
