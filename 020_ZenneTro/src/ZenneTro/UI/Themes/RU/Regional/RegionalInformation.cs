/*
 * Regional information page reached from the start page's KioskInformation button. Menu and Handle
 * both lead back to RegionalIndex, and other navigation buttons are ignored.
 */
using ZenneTro.UI.Base.Implementations;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalInformation : BaseInformationPage<Information>
    {
        public RegionalInformation(App app): base(app)
        {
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

        #region Overrides of BaseInformationPage<Information>

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            // Menu is the only navigation button handled here. Pressing it builds a new
            // RegionalIndex.
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new RegionalIndex(Application);
            }
        }

        #endregion

    }
}
