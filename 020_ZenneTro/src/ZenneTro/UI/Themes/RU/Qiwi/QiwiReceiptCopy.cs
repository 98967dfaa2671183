using System.Linq;
using Network;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    internal class QiwiReceiptCopy : BaseReceiptCopyPage<ui.themes.Qiwi.ReceiptCopy>
    {
        public QiwiReceiptCopy(App app) : base(app)
        {
        }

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
            Application.CurrentPageType = new QiwiIndex(Application);
        }

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new QiwiIndex(Application);
                return;
            }

            if (obj == NavigationBarButton.Next)
            {
                System.Collections.Generic.List<Core.Finances.Payments.Model.Payment> result = FindReceipts();
                if (result == null || result.Count == 0)
                {
                    Message = "По введенным Вами реквизитам ничего не найдено! Убедитесь в правильности введенных данных.";
                    Application.CurrentPageType = new QiwiMessage(Application, Message);
                    return;
                }

                if (result.Count == 1)
                {
                    PrintReceipt(result.FirstOrDefault());
                    Application.CurrentPageType = new QiwiMessage(Application, Message);
                    return;
                }

                Page.ShowReceiptDialog(result);
                if (Page.ReceiptPayment != null)
                {
                    PrintReceipt(Page.ReceiptPayment);
                    Application.CurrentPageType = new QiwiMessage(Application, Message);
                }
                return;
                
            }
        }
    }
}
