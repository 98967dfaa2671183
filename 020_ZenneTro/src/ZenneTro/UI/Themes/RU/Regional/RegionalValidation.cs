/*
 * Validation step reached from RegionalConfirmation when the provider has a valid Validation. Back
 * rebuilds the provider's number-entry page, and Menu and Handle return to RegionalIndex. Next
 * picks the next page by fiscal server mode. FiscalFarm goes to RegionalValidationServer. Hard and
 * Agile need printing to be available, or RegionalWarning is shown first. Other modes go straight
 * to money entry. The private EnterMoneyPage helper chooses between the fixed-sum page and the
 * regular money page.
 */
using Core.Settings.Common.Fiscal;
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ZenneTro.UI.Themes.RU.Regional.Helpers;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalValidation : BaseValidationPage<Validation>
    {
        public RegionalValidation(App app) : base(app)
        {
        }

        #region Implementation of IBaseState

        public override void Inicialize()
        {
            base.Inicialize();
        }

        public override void BeforeNavigateOnNextPage()
        {
            base.BeforeNavigateOnNextPage();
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

        #region Private Methods

        private IBaseState EnterMoneyPage()
        {
            // Providers that GUIElementFacade marks as fixed-sum get RegionalEnterMoneyFixedSum.
            // Every other provider gets RegionalEnterMoney.
            if (GUIElementFacade.IsFixedSummProvider(Application.Prepayment.Provider.Provider.ProviderId))
            {
                return new RegionalEnterMoneyFixedSum(Application);
            }
            else
            {
                return new RegionalEnterMoney(Application);
            }
        }

        #endregion

        #region Overrides of BaseValidationPage<Validation>

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Back)
            {
                // The number-entry page is rebuilt from the current Prepayment.Provider, so its
                // page type follows that provider.
                Application.CurrentPageType = RegionalPageFactory.GetEnterNumberPage(Application, Application.Prepayment.Provider);
            }
            else if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new RegionalIndex(Application);
            }
            else if (obj == NavigationBarButton.Next)
            {
                // FiscalFarm bypasses EnterMoneyPage. RegionalValidationServer's NextPage is
                // RegionalEnterMoney.
                if (Application.FiscalServer.Mode == FiscalServerMode.FiscalFarm)
                {
                    Application.CurrentPageType = new RegionalValidationServer(Application);
                }
                else if (Application.FiscalServer.Mode == FiscalServerMode.Hard
                    || Application.FiscalServer.Mode == FiscalServerMode.Agile)
                {
                    // Without printing, RegionalWarning is shown. Its Next button leads to
                    // RegionalEnterMoney, not to the fixed-sum page.
                    if (Application.PrintingIsAvailable)
                    {
                        Application.CurrentPageType = EnterMoneyPage();
                    }
                    else
                    {
                        Application.CurrentPageType = new RegionalWarning(Application);
                    }
                }
                else
                {
                    Application.CurrentPageType = EnterMoneyPage();
                }
            }
        }

        #endregion
    }
}
