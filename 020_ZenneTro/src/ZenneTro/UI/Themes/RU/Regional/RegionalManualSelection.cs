using GUIModel.Logic;
using GUIModel.Model;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    /// <summary>
    /// Выбор игроков оп подгруппам
    /// </summary>
    class RegionalManualSelection : Base.Implementations.BaseProvidersPage<ui.themes.Regional.Providers>
    {
        public RegionalManualSelection( App app ) : base( app )
        {
        }

        #region BaseProvidersPage members

        public override void Inicialize()
        {
            base.Inicialize();
        }

        public override void BeforeNavigateOnNextPage()
        {
        }

        public override void DownloadComplete()
        {
        }

        public override void Handle()
        {
            Application.CurrentPageType = new RegionalIndex( Application );
        }

        protected override void Page_onUIElementClick( GUIModel.Model.GUIElement obj )
        {
            // оплата в пользу оператора
            if ( obj is ProviderElement )
            {
                Application.ActiveElement = Application.Prepayment.Provider = obj as ProviderElement;

                if ( Application.Prepayment.Provider.Provider.IsEnabled )
                {
                    Application.CurrentPageType = new RegionalConfirmation<ui.themes.Regional.Confirmation>( Application );
                }
                else
                {
                    Application.CurrentPageType = new RegionalMessage( Application, "К сожалению, оплата в пользу данного оператора временно невозможна." );
                }
            }

            // подгруппа
            if ( obj is GroupElement )
            {
                Application.ActiveElement = obj;
                Application.CurrentPageType = new RegionalManualSelection( Application );
            }
        }

        protected override void Page_onNavigationBarButtonClick( NavigationBarButton obj )
        {
            if ( obj == NavigationBarButton.Menu ) // В начальное меню
            {
                Application.CurrentPageType = new RegionalMain( Application );
                return;
            }

            if ( obj == NavigationBarButton.FindProvider )
            {
                Page.Warning( "Данный функционал на этой странице недоступен." );
                return;
            }
        }

        #endregion
    }
}
