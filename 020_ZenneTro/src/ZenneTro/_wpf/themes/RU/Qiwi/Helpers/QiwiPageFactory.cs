using System.Linq;
using Core.Common.Extensions;
using Core.Finances.Payments.Logic;
using Core.Finances.Payments.Model;
using Core.Settings.Administration;
using GUIModel.Logic;
using GUIModel.Model;
using Helpers.Text;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Abstractions;
using GUIModel.Helpers;
using GUIModel.Model.ProviderModel.Fields;
using ui.themes.Qiwi.EnterNumber;

namespace ZenneTro.UI.Themes.RU.Qiwi.Helpers
{
    /// <summary>
    /// Класс фабрики страниц Qiwi интерфейса.
    /// </summary>
    internal static class QiwiPageFactory
    {
        /// <summary>
        /// Вернуть страницу по рекламному или групповому баннеру в главном меню
        /// </summary>
        /// <param name="app"></param>
        /// <param name="element">элемент интерфейса</param>
        /// <returns>Страницу списка провайдеров, страницу ввода реквизита или мертвый провайдер</returns>
        public static IBaseState GetPage(App app, GUIElement element)
        {
            ProviderElement providerInfo = element as ProviderElement;

            if (providerInfo != null)
            {
                if (providerInfo.Provider.DeadProvider != null)
                {
                    return new QiwiDeadProvider(app, providerInfo.Provider.DeadProvider.Provider, providerInfo.Provider.DeadProvider.Text);
                }

                if (!providerInfo.Provider.IsEnabled)
                {
                    return new QiwiMessage(app, "К сожалению, оплата в пользу данного оператора временно невозможна.");
                }

                return GetEnterNumberPage(app, providerInfo);
            }
            return new QiwiProviders(app);
        }
        
        /// <summary>
        /// Вернуть страницу для ввода реквизита для выбранного провайдера
        /// </summary>
        /// <param name="app"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        public static IBaseState GetEnterNumberPage(App app, ProviderElement provider)
        {
            if (provider.Provider.Fields != null && provider.Provider.Fields.Count != 0)
            {
                if (provider.Provider.Fields.Count == 1)
                {
                    IField field = provider.Provider.Fields.FirstOrDefault();

                    if (field.FieldType == FieldTypeEnum.Mobile)
                    {
                        return new QiwiEnterNumber<Mobile>(app);
                    }

                    if (field.FieldType == FieldTypeEnum.Text)
                    {
                        if (RegexHelper.IsOnlyDigits(((TextField)provider.Provider.Fields[0]).RegularExpression))
                        {
                            return new QiwiEnterNumber<Digital>(app);
                        }

                        return new QiwiEnterNumber<Extended>(app);
                    }
                }
                else
                {
                    return new QiwiEnterNumber<Composite>(app);
                }
            }
            return null;
        }
    }
}
