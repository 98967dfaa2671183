using GUIModel.Model;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    internal class RegionalReady : Base.Implementations.BaseReadyPage<Ready>
    {
        public RegionalReady( App app ) : base( app )
        {
        }

        public override void Inicialize()
        {
            base.Inicialize();
        }

        public override void BeforeNavigateOnNextPage()
        {
        }

        public override void DownloadComplete()
        {
            base.DownloadComplete();
        }

        public override void Handle()
        {
            Application.CurrentPageType = new RegionalIndex( Application );
        }

        protected override void Page_onUIElementClick( GUIModel.Model.GUIElement obj )
        {
            base.Page_onUIElementClick( obj );

            var newPage = Helpers.RegionalPageFactory.GetPage( Application, obj );
            if ( newPage != null )
            {
                Application.CurrentPageType = newPage;
            }
        }

        protected override void Page_onNavigationBarButtonClick( NavigationBarButton obj )
        {
            // Новый платеж
            if ( obj == NavigationBarButton.Menu )
            {
                Application.CurrentPageType = new RegionalIndex( Application );
                return;
            }
        }
    }
}
