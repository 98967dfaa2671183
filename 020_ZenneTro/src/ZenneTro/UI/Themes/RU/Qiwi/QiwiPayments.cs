using GUIModel.Model;
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    /// <summary>
    /// Реализация страницы отображающей неоплаченные платежи
    /// </summary>
    class QiwiPayments : Base.Implementations.BasePaymentsPage<Payments>
    {
        public QiwiPayments( App app ) : base( app )
        {
        }

        #region Overrides of BasePaymentsPage

        public override void Handle()
        {
            Application.CurrentPageType = new QiwiIndex( Application );
        }

        protected override void Page_onNavigationBarButtonClick( NavigationBarButton obj )
        {
            // в главное меню
            if ( obj == NavigationBarButton.Menu )
            {
                Application.CurrentPageType = new QiwiIndex( Application );
                return;
            }
        }

        /// <summary>
        /// Открывается страница ввода данных (информации)
        /// </summary>
        /// <param name="obj"></param>
        protected override void Page_OnSelectTemplate( PaymentTemplate obj )
        {
            base.Page_OnSelectTemplate( obj );

            IBaseState newPage = QiwiPageFactory.GetPage( Application, obj.Provider );
            if ( newPage != null )
            {
                Application.CurrentPageType = newPage;
            }
        }

        #endregion
    }
}
