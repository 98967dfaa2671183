/*
 * Cash-entry step for providers that GUIElementFacade marks as fixed-sum, using an
 * EnterMoneyFixedSum page with the same exit rules as RegionalEnterMoney. Handle logs a non-zero
 * Prepayment.AmountAll and records a successful attempt. It then routes by fiscal server mode and
 * printing settings to RegionalProcessPayment, RegionalEMail or RegionalReady. A zero total
 * records an unsuccessful attempt and returns to RegionalIndex.
 */
using Core.Settings.Common.Fiscal;
using Helpers.Tracing;
using ZenneTro.UI.Base.Implementations;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalEnterMoneyFixedSum : BaseEnterMoneyPage<EnterMoneyFixedSum>
    {
        public RegionalEnterMoneyFixedSum(App app) : base(app)
        {
        }

        #region Overrides of BasePageType<EnterMoneyFixedSum>

        public override void Inicialize()
        {
            base.Inicialize();
        }

        #endregion

        #region Implementation of IBaseState

        public override void BeforeNavigateOnNextPage()
        {
            base.BeforeNavigateOnNextPage();
        }

        public override void DownloadComplete()
        {
            base.DownloadComplete();
        }

        #endregion

        #region Overrides of BaseEnterMoneyPage<EnterMoneyFixedSum>

        public override void Handle()
        {
            // Only a total of exactly zero is the failure case. Any other total, for example 100,
            // is logged as accepted.
            if (Application.Prepayment.AmountAll != 0)
            {
                Logs.Message(string.Format("Платеж принят. Провайдер: {0}, сумма: {1}, номер {2}", Application.Prepayment.Provider.UIElement.Label,
                                        Application.Prepayment.AmountAll, Application.Prepayment.Requisites));

                // The attempt counter is updated before navigation, on both the success path and
                // the failure path.
                Application.AttemptCounter.AddSuccessAttempt();

                if (Application.FiscalServer.Mode == FiscalServerMode.FiscalSupport || Application.FiscalServer.Mode == FiscalServerMode.FiscalFarm)
                {
                    Application.CurrentPageType = new RegionalProcessPayment(Application);
                }
                else if (Application.FiscalServer.Mode == FiscalServerMode.Hard || Application.FiscalServer.Mode == FiscalServerMode.Agile)
                {
                    // In Hard and Agile modes, when printing is not available the user is sent to
                    // RegionalEMail instead of RegionalProcessPayment.
                    if (Application.PrintingIsAvailable)
                    {
                        Application.CurrentPageType = new RegionalProcessPayment(Application);
                    }
                    else
                    {
                        Application.CurrentPageType = new RegionalEMail(Application);
                    }
                }
                else
                {
                    // Modes other than the four named above skip RegionalProcessPayment.
                    // NotPrintChecks chooses RegionalEMail, and otherwise the user goes to
                    // RegionalReady.
                    if (Application.OtherSettings.NotPrintChecks)
                    {
                        Application.CurrentPageType = new RegionalEMail(Application);
                    }
                    else
                    {
                        Application.CurrentPageType = new RegionalReady(Application);
                    }
                }
            }
            else
            {
                Logs.Message("Платеж завершился неудачей");
                Application.AttemptCounter.AddUnsuccessAttempt();
                Application.CurrentPageType = new RegionalIndex(Application);
            }
        }

        #endregion

        #region Overrides of BasePageType<EnterMoneyFixedSum>

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu || obj == NavigationBarButton.Back)
            {
                // Menu and Back go through Handle, so a partly inserted total is still settled.
                // They are ignored while the bill acceptor is busy, and a null bill acceptor never
                // blocks them.
                if (Application.BillAcceptor == null || !Application.BillAcceptor.IsBusy)
                    Handle();
            }
        }

        #endregion
    }
}
