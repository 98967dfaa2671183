/*
 * Shows a regional warning page and moves the user on from it: Handle and the Menu button go back
 * to RegionalIndex, while Next picks a money entry page based on the prepayment's provider.
 */
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalWarning : BaseMessagePage<Warning>
    {
        public RegionalWarning(App app)
            : base(app, string.Empty)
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

        #region Overrides of BaseMessagePage<Warning>

        /// <summary>
        /// Any button other than Menu or Next leaves the current page as it is.
        /// </summary>
        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new RegionalIndex(Application);
            }
            else if (obj == NavigationBarButton.Next)
            {
                // The return below is needed because without it RegionalEnterMoney would replace
                // the fixed-sum page just set.
                if (GUIElementFacade.IsFixedSummProvider(Application.Prepayment.Provider.Provider.ProviderId))
                {
                    Application.CurrentPageType = new RegionalEnterMoneyFixedSum(Application);
                    return;
                }
                Application.CurrentPageType = new RegionalEnterMoney(Application);
            }
        }

        #endregion
    }
}
