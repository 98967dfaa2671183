/*
 * Regional page built from a provider element and a message, both handed to BaseDeadProviderPage.
 * Menu and Handle return to RegionalIndex. A click on a GUI element is first passed to the base
 * class, and RegionalPageFactory then turns it into a follow-up page.
 */
using GUIModel.Model;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Themes.RU.Regional.Helpers;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalDeadProvider : BaseDeadProviderPage<DeadProvider>
    {
        public RegionalDeadProvider(App app, ProviderElement provider, string message) : base(app, provider, message)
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

        #region Overrides of BaseDeadProviderPage<DeadProvider>

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new RegionalIndex(Application);
            }
        }

        protected override void Page_onUIElementClick(GUIElement obj)
        {
            base.Page_onUIElementClick(obj);
            // The factory may return null for an element it has no page for. In that case the user
            // stays on this page.
            var page = RegionalPageFactory.GetPage(Application, obj);
            if (page != null)
            {
                Application.CurrentPageType = page;
            }
        }

        #endregion
    }
}
