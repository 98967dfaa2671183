using System.Security.Policy;
using ZenneTro.UI.Base.Abstractions;
using ui.themes.Qiwi;
using ui.Shared.Structs;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    class QiwiEnterPassword : Base.Implementations.BasePageType<EnterPassword>
    {
        public QiwiEnterPassword( App app ) : base( app )
        {
            Page = new EnterPassword();
            Page.OnChangePassword += Page_OnChangePassword;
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
            Application.CurrentPageType = new QiwiIndex( Application ); // стартовое меню
        }

        protected void Page_OnChangePassword( string obj )
        {
            if ( Application.AuthData.IsValidPassword( Application.Prepayment.Requisites, obj ) )
            {
                Application.ShowAdminMenu();
            }
        }

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu) // В начальное меню
            {
                Application.CurrentPageType = new QiwiIndex(Application); 
                return;
            }
        }
    }
}
