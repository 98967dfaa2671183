/*
 * Optional e-mail step before RegionalReady. Next stores the address typed on the page in
 * Application.ClientEMail, while Skip and Handle store an empty string. All three move on to
 * RegionalReady.
 */
using ZenneTro.UI.Base.Implementations;
using ui.Shared.Structs;
using ui.themes.Regional.EnterNumber;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalEMail : BasePageType<EMail>
    {
        public RegionalEMail(App app)
            : base(app)
        {
            Page = new EMail();
        }

        #region Overrides of BaseStateType

        public override int TimeOnPage
        {
            // Allows 120 on this page, in whatever unit the base state type uses for TimeOnPage.
            get { return 120; }
        }

        #endregion

        #region Implementation of IBaseState

        public override void BeforeNavigateOnNextPage()
        {
        }

        public override void DownloadComplete()
        {
        }

        public override void Handle()
        {
            // Clearing the address first keeps a value left from an earlier visit from reaching
            // RegionalReady.
            Application.ClientEMail = string.Empty;
            Application.CurrentPageType = new RegionalReady(Application);
        }

        #endregion

        #region Overrides of BasePageType<EMail>

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Skip)
            {
                Application.ClientEMail = string.Empty;
                Application.CurrentPageType = new RegionalReady(Application);
            }
            else if (obj == NavigationBarButton.Next)
            {
                Application.ClientEMail = Page.Mail;
                Application.CurrentPageType = new RegionalReady(Application);
            }
        }

        #endregion
    }
}
