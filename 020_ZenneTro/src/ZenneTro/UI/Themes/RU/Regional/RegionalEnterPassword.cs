/*
 * Password step reached from number entry for a secret-menu user. The page's OnChangePassword
 * event passes the entered password to Page_OnChangePassword. That handler opens the admin menu
 * once AuthData accepts the password for the number in Prepayment.Requisites. Menu and Handle
 * return to RegionalIndex.
 */
using ZenneTro.UI.Base.Implementations;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalEnterPassword : BasePageType<EnterPassword>
    {
        public RegionalEnterPassword(App app)
            : base(app)
        {
            Page = new EnterPassword();
            // The handler is attached once per instance, right after the page is created in the
            // constructor.
            Page.OnChangePassword += Page_OnChangePassword;
        }

        #region Implementation of IBaseState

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
            Application.CurrentPageType = new RegionalIndex(Application);
        }

        #endregion

        #region Private Methods

        protected void Page_OnChangePassword(string obj)
        {
            // The password is checked together with the number in Prepayment.Requisites. A
            // rejected password does nothing, so the user stays on this page.
            if (Application.AuthData.IsValidPassword(Application.Prepayment.Requisites, obj))
            {
                Application.ShowAdminMenu();
            }
        }

        #endregion

        #region Overrides of BasePageType<EnterPassword>

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new RegionalIndex(Application);
            }
        }

        #endregion
    }
}
