/*
 * Regional payment-processing page that gives BaseProcessPaymentPage its regional follow-up pages.
 * ReadyPage builds RegionalReady and EMailPage builds RegionalEMail. Handle moves to
 * RegionalReady.
 */
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Base.Implementations;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalProcessPayment : BaseProcessPaymentPage<ProcessPayment>
    {
        public RegionalProcessPayment(App app)
            : base(app)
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
            Application.CurrentPageType = new RegionalReady(Application);
        }

        #endregion

        #region Overrides of BaseProcessPaymentPage<ProcessPayment>

        /// <summary>
        /// Navigation buttons are ignored here, so Menu and Back do not move the user off this
        /// page.
        /// </summary>
        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
        }

        /// <summary>
        /// Each read builds a new RegionalReady instance instead of reusing one.
        /// </summary>
        protected override IBaseState ReadyPage
        {
            get { return new RegionalReady(Application); }
        }

        protected override IBaseState EMailPage
        {
            get { return new RegionalEMail(Application); }
        }

        #endregion
    }
}
