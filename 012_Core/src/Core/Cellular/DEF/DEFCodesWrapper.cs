using System;
using Helpers.Tracing;

namespace Core.Cellular.DEF
{
    /// <summary>
    /// Определение оператора и региона по плану нумерации (repository/DEF.db)
    /// </summary>
    public static class DEFCodesWrapper
    {
        public static void Initialize()
        {
            try
            {
                var provider = new DEFCodesProvider();
                if (provider.CreateDBIfNotExists() && !provider.TableIsExists("DEF"))
                {
                    Logs.Trace("БД DEF-кодов пуста. Создаем таблицу.", TraceCategoryEnum.Core);
                    provider.CreateDEFTable();
                }
            }
            catch (Exception e)
            {
                Logs.Trace("DEFCodesWrapper.Initialize()", e, TraceCategoryEnum.Core);
            }
        }

        /// <summary>
        /// Идентификатор оператора для номера из 10 цифр; defCode — код субъекта РФ (int.MinValue, если неизвестен)
        /// </summary>
        public static string GetProviderByPhone(string phone, ref int defCode)
        {
            defCode = int.MinValue;
            int code, number;
            if (phone == null || phone.Length != 10 || !int.TryParse(phone.Substring(0, 3), out code) || !int.TryParse(phone.Substring(3), out number))
            {
                return null;
            }

            try
            {
                string providerId, region;
                if (new DEFCodesProvider().FindRange(code, number, out providerId, out region))
                {
                    if (region != null)
                    {
                        defCode = SubjectMap.GetSubjectCodeByName(region);
                    }

                    return providerId;
                }
            }
            catch (Exception e)
            {
                Logs.Trace("DEFCodesWrapper.GetProviderByPhone(...)", e, TraceCategoryEnum.Core);
            }

            return null;
        }
    }
}
