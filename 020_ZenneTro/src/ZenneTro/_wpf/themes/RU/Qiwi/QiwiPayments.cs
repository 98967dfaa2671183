using GUIModel.Model;
using Network;
using Qiwi.ConfigurationHelpers;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi {
    internal class QiwiPayments : BasePaymentsPage<ui.themes.Qiwi.Payments> {
        public QiwiPayments(App app) : base(app) {}

        public override void Handle() {
            Application.CurrentPageType = new QiwiIndex(Application);
        }

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj) {
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new QiwiIndex(Application);
                return;
            }
        }

        protected override void Page_OnSelectTemplate(PaymentTemplate obj)
        {
            base.Page_OnSelectTemplate(obj);

            IBaseState page = QiwiPageFactory.GetPage(Application, obj.Provider);
            if (page != null)
            {
                Application.CurrentPageType = page;
            }
        }
    }
}
