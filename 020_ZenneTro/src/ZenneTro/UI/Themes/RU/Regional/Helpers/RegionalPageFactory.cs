using System.Linq;
using GUIModel.Model;
using GUIModel.Model.ProviderModel.Fields;
using ZenneTro.UI.Base.Abstractions;

namespace ZenneTro.UI.Themes.RU.Regional.Helpers
{
    /// <summary>
    /// Фабрика для страниц ввода реквизитов
    /// </summary>
    internal static class RegionalPageFactory
    {
        /// <summary>
        /// Возвращает страницу для выбранного элемента
        /// </summary>
        /// <param name="app"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        public static IBaseState GetPage( App app, GUIElement element )
        {
            var provider = element as ProviderElement;

            // не провайдер - на страницу провайдеров
            if ( provider == null )
            {
                return new RegionalProviders( app );
            }

            // если провайдер временно недоступен
            var deadProvider = provider.Provider.DeadProvider;
            if ( deadProvider != null )
            {
                return new RegionalDeadProvider( app, deadProvider.Provider, deadProvider.Text );
            }

            // оплата в пользу провайдера невозможна
            if ( !provider.Provider.IsEnabled )
            {
                return new RegionalMessage( app, "К сожалению, оплата в пользу данного оператора временно невозможна." );
            }

            return GetEnterNumberPage( app, provider );
        }

        /// <summary>
        /// Правила выбора страницы ввода реквизитов по полям провайдера
        /// </summary>
        /// <param name="app"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        public static IBaseState GetEnterNumberPage( App app, ProviderElement provider )
        {
            var fields = provider.Provider.Fields;
            if ( fields == null || fields.Count == 0 )
            {
                return null;
            }

            // несколько полей - составная страница
            if ( fields.Count != 1 )
            {
                return new RegionalEnterNumber<ui.themes.Regional.EnterNumber.Composite>( app );
            }

            IField field = fields.FirstOrDefault();

            switch ( field.FieldType )
            {
                case FieldTypeEnum.MobilePhone:
                    return new RegionalEnterNumber<ui.themes.Regional.EnterNumber.Mobile>( app );

                case FieldTypeEnum.Regular:
                    var textField = fields[ 0 ] as TextField;
                    if ( global::Helpers.Text.RegexHelper.IsOnlyDigits( textField.RegularExpression ) )
                    {
                        return new RegionalEnterNumber<ui.themes.Regional.EnterNumber.Digital>( app );
                    }
                    return new RegionalEnterNumber<ui.themes.Regional.EnterNumber.Extended>( app );
            }

            return null;
        }
    }
}
