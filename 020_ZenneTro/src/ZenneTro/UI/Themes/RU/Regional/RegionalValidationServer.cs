/*
 * Server-validation step for FiscalFarm mode, reached from RegionalConfirmation and
 * RegionalValidation. Back, Menu and Handle all return to RegionalIndex. NextPage gives the base
 * class RegionalEnterMoney as the following page.
 */
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Base.Implementations;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalValidationServer : BaseValidationServerPage<ValidationServer>
    {
        public RegionalValidationServer(App app): base(app)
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

        #region Overrides of BaseValidationServerPage<ValidationServer>

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            // Back does not return to the number page or the confirmation page here. Like Menu, it
            // leaves the payment for the start page.
            if (obj == NavigationBarButton.Back|| obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new RegionalIndex(Application);
            }
        }

        /// <summary>
        /// A new RegionalEnterMoney is built on each read.
        /// </summary>
        protected override IBaseState NextPage
        {
            get { return new RegionalEnterMoney(Application); }
        }

        #endregion
    }
}
