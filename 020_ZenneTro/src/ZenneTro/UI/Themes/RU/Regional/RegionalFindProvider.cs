/*
 * Regional provider search page. A click on a found element is first handled by the base class,
 * and RegionalPageFactory then maps the element to the next page. Menu and Handle go back to
 * RegionalIndex. DownloadComplete forwards to the base page, while BeforeNavigateOnNextPage is
 * left empty.
 */
using GUIModel.Model;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Themes.RU.Regional.Helpers;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalFindProvider : BaseFindProviderPage<FindProvider>
    {
        public RegionalFindProvider(App app) : base(app)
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
            base.DownloadComplete();
        }

        public override void Handle()
        {
            Application.CurrentPageType = new RegionalIndex(Application);
        }

        #endregion

        #region Overrides of BaseFindProviderPage<FindProvider>

        protected override void Page_onUIElementClick(GUIElement obj)
        {
            base.Page_onUIElementClick(obj);
            // A null result from the factory means there is no page for this element, and the
            // search page stays current.
            var page = RegionalPageFactory.GetPage(Application, obj);
            if (page != null)
            {
                Application.CurrentPageType = page;
            }
        }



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
