using System.Linq;
using GUIModel.Helpers;
using GUIModel.Model;
using GUIModel.Model.ProviderModel.Fields;
using ZenneTro.UI.Base.Abstractions;
using ui.Shared;
using ui.Shared.Structs;

namespace ZenneTro.UI.Themes.RU.Qiwi.Helpers
{
    /// <summary>
    /// Фабрика для страниц ввода номера телефона абонента
    /// </summary>
    static class QiwiPageFactory
    {
        /// <summary>
        /// передает страницу для выбранного элемента
        /// </summary>
        /// <param name="app"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        public static IBaseState GetPage(App app, GUIElement element)
        {
            ProviderElement provider = element as ProviderElement;

            if (provider != null)
            {
                // если провайдер временно недоступен
                if (provider.Provider.DeadProvider != null)
                {
                    return new QiwiDeadProvider(app, provider.Provider.DeadProvider.Provider, provider.Provider.DeadProvider.Text);
                }

                // если автоматом определился "неизвестный" провайдер
                if (!provider.Provider.IsEnabled)
                {
                    return new QiwiMessage(app, "К сожалению, оплата в пользу данного оператора временно невозможна.");
                }

                return GetEnterNumberPage( app, provider );
            }

            // Если по какой-либо причине ни одна страница не смогла быть загружена - переходим на страницу провайдеров
            return new QiwiProviders( app );
        }

        /// <summary>
        /// правила получения страницы с вводом телефон абонента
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
                    IField providerField = provider.Provider.Fields.FirstOrDefault();

                    if (providerField.FieldType == FieldTypeEnum.MobilePhone)
                    {
                        return new QiwiEnterNumber<ui.themes.Qiwi.EnterNumber.Mobile>(app);
                    }

                    if (providerField.FieldType == FieldTypeEnum.Regular)
                    {
                        // номер телефона(принимает тегь Login с значением numeric)
                        if (global::Helpers.Text.RegexHelper.IsOnlyDigits(((TextField)provider.Provider.Fields[0]).RegularExpression))
                        {
                            return new QiwiEnterNumber<ui.themes.Qiwi.EnterNumber.Digital>(app);
                        }

                        return new QiwiEnterNumber<ui.themes.Qiwi.EnterNumber.Extended>(app);
                    }
                }

                return new QiwiEnterNumber<ui.themes.Qiwi.EnterNumber.Composite>(app);
            }

            return null;
        }
    }
}
