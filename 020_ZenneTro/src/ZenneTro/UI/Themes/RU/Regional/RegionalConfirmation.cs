/*
 * Confirmation step of the regional payment flow, generic over the WPF page type that shows the
 * details. Back rebuilds the number-entry page for the chosen provider through
 * RegionalPageFactory. Menu and Handle return to RegionalIndex. Next picks the following step: a
 * fatal status or a failed cash-register check ends at RegionalIndex, and a provider with a valid
 * Validation goes to RegionalValidation. Otherwise the fiscal server mode decides between
 * RegionalValidationServer and RegionalEnterMoney.
 */
using Core.Control.Statuses;
using Core.Settings.Common.Fiscal;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Themes.RU.Regional.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalConfirmation<T> : BaseConfirmationPage<T> where T : System.Windows.Controls.Page, IConfirmationPage, new()
    {
        public RegionalConfirmation(App app) : base(app)
        {
        }

        #region Overrides of BaseConfirmationPage<T>

        public override void Inicialize()
        {
            base.Inicialize();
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
            Application.CurrentPageType = new RegionalIndex(Application);
        }

        #endregion

        #region Overrides of BasePageType<Confirmation>

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new RegionalIndex(Application);
            }
            else if (obj == NavigationBarButton.Back)
            {
                Application.CurrentPageType = RegionalPageFactory.GetEnterNumberPage(Application, Application.Prepayment.Provider);
            }
            else if (obj == NavigationBarButton.Next)
            {
                // A fatal status from StatusWrapper stops the payment before any cash-register
                // check and sends the user to the start page.
                if (StatusWrapper.HasFatalStatus)
                {
                    Application.CurrentPageType = new RegionalIndex(Application);
                    return;
                }

                // Outside fiscal mode the cash register is not validated. In fiscal mode
                // ValidateCashregister must succeed, or the else branch below returns to
                // RegionalIndex.
                if (!Application.IsFiscalMode || Application.ValidateCashregister())
                {
                    // The null check must come first. A null Validation and a Validation that is
                    // not valid both skip the validation page.
                    if (Application.Prepayment.Provider.Provider.Validation != null
                        && Application.Prepayment.Provider.Provider.Validation.IsValid)
                    {
                        Application.CurrentPageType = new RegionalValidation(Application);
                    }
                    else
                    {
                        // Only FiscalFarm goes to server validation. Hard, Agile and every other
                        // mode lead to RegionalEnterMoney.
                        if (Application.FiscalServer.Mode == FiscalServerMode.FiscalFarm)
                        {
                            Application.CurrentPageType = new RegionalValidationServer(Application);
                        }
                        else if (Application.FiscalServer.Mode == FiscalServerMode.Hard
                                 || Application.FiscalServer.Mode == FiscalServerMode.Agile)
                        {
                            Application.CurrentPageType = new RegionalEnterMoney(Application);
                        }
                        else
                        {
                            Application.CurrentPageType = new RegionalEnterMoney(Application);
                        }
                    }
                }
                else
                {
                    Application.CurrentPageType = new RegionalIndex(Application);
                }
            }
        }

        #endregion
    }
}
