using ui.themes.Qiwi;
using ui.Shared.Structs;
using Core.Control.Statuses;
using ZenneTro.UI.Base.Implementations;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    /// <summary>
    /// Страница с графическими статусами устройств
    /// </summary>
    class QiwiInformation : BaseInformationPage<Information>
    {
        public QiwiInformation( App app ) : base( app )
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
        }

        public override void Handle()
        {
            Application.CurrentPageType = new QiwiIndex( Application );
        }

        protected override void Page_onNavigationBarButtonClick( NavigationBarButton obj )
        {
            // в начальное меню
            if ( obj == NavigationBarButton.Menu )
            {
                Application.CurrentPageType = new QiwiIndex( Application );
                return;
            }
        }
    }
}
