/*
 * Main regional menu, opened by the start page's Payment button and by Back on the number and
 * contact-phone pages. Inicialize fills it with the Regional theme's top-level groups and top
 * providers. Menu and Handle return to RegionalIndex. FindProvider and DuplicateCheck open
 * provider search and receipt copy. Clicked elements are mapped to pages by RegionalPageFactory.
 */
using GUIModel.Model;
using Helpers;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ZenneTro.UI.Themes.RU.Regional.Helpers;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalMain : BaseIndexPageType<Main>
    {
        public RegionalMain(App app) : base(app)
        {

        }

        #region Overrides of BaseStateType

        public override void Handle()
        {
            Application.CurrentPageType = new RegionalIndex(Application);
        }

        public override void Inicialize()
        {
            base.Inicialize();

            Page.SetTopLevelGroups(GUIElementFacade.GetTopLevelGroups(InterfaceTheme.Regional));
            // HideDisabledProviders from the other settings is passed on, so the top-provider list
            // follows that setting.
            Page.SetTopProviders(GUIElementFacade.GetTopProviders(InterfaceTheme.Regional,
                                                                  Application.OtherSettings.HideDisabledProviders));

            if (Application.SoundsIsOn)
            {
                // The sound plays only when sounds are on and the previous page was RegionalIndex,
                // so returning from a deeper page is silent.
                if (Application.PreviousPageType is RegionalIndex) Player.PlaySound("Main.wav");
            }
        }

        #endregion

        #region Implementation of IBaseState

        public override void BeforeNavigateOnNextPage()
        {
        }

        public override void DownloadComplete()
        {
            base.DownloadComplete();
        }

        #endregion

        #region Overrides of BasePageType<Main>

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new RegionalIndex(Application);
            }
            else if (obj == NavigationBarButton.FindProvider)
            {
                Application.CurrentPageType = new RegionalFindProvider(Application);
            }
            else if (obj == NavigationBarButton.DuplicateCheck)
            {
                Application.CurrentPageType = new RegionalReceiptCopy(Application);
            }
        }

        protected override void Page_onUIElementClick(GUIElement obj)
        {
            base.Page_onUIElementClick(obj);
            // A null result from the factory leaves the menu as the current page.
            var page = RegionalPageFactory.GetPage(Application, obj);
            if (page != null)
            {
                Application.CurrentPageType = page;
            }
        }

        #endregion
    }
}
