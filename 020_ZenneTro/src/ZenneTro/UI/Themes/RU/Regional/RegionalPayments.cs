using GUIModel.Model;
using ZenneTro.UI.Base.Abstractions;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    /// <summary>
    /// Реализация страницы отображающей неоплаченные платежи
    /// </summary>
    class RegionalPayments : Base.Implementations.BasePaymentsPage<Payments>
    {
        public RegionalPayments( App app ) : base( app )
        {
        }

        public override void Handle()
        {
            Application.CurrentPageType = new RegionalIndex( Application );
        }

        protected override void Page_onNavigationBarButtonClick( NavigationBarButton obj )
        {
            if ( obj == NavigationBarButton.Menu )
            {
                Application.CurrentPageType = new RegionalIndex( Application );
                return;
            }
        }

        protected override void Page_OnSelectTemplate( PaymentTemplate obj )
        {
            base.Page_OnSelectTemplate( obj );

            var newPage = Helpers.RegionalPageFactory.GetPage( Application, obj.Provider );
            if ( newPage != null )
            {
                Application.CurrentPageType = newPage;
            }
        }
    }
}
