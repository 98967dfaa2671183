using Network;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    internal class QiwiEMail : BasePageType<Email>
    {
        public QiwiEMail(App app) : base(app)
        {
        Page = new Email();
        }

        public override int TimeOnPage
        {
            get
            {
                return 120;
            }
        }

        public override void BeforeNavigateOnNextPage()
        {
        }

        public override void DownloadComplete()
        {
        }

        public override void Handle()
        {
            Application.ClientEMail = string.Empty;
            Application.CurrentPageType = new QiwiReady(Application);
        }

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Skip)
            {
                Application.ClientEMail = string.Empty;
                Application.CurrentPageType = new QiwiReady(Application);
                return;
            }

            if (obj == NavigationBarButton.Next)
            {
                Application.ClientEMail = Page.Mail;
                Application.CurrentPageType = new QiwiReady(Application);
                return;
            }
        }
    }
}
