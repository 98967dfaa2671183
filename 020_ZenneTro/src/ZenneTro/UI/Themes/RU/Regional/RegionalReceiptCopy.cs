/*
 * Regional receipt-copy page reached from RegionalMain's DuplicateCheck button. On Next it looks
 * up payments with FindReceipts and shows the outcome on a RegionalMessage. Nothing found gives a
 * fixed not-found text, one match is printed directly, and several matches are first offered in a
 * dialog.
 */
using System.Linq;
using ZenneTro.UI.Base.Implementations;
using GUIModel.Model;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalReceiptCopy : BaseReceiptCopyPage<ReceiptCopy>
    {
        public RegionalReceiptCopy(App app) : base(app)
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
            Application.CurrentPageType = new RegionalIndex(Application);
        }

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if(obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new RegionalIndex(Application);
            }
            else if(obj == NavigationBarButton.Next)
            {
                var payments = FindReceipts();

                // A null list and an empty list are treated alike: the not-found text is stored in
                // Message and shown.
                if (payments == null || payments.Count == 0)
                {
                    Message = "По введенным Вами реквизитам ничего не найдено! Убедитесь в правильности введенных данных.";
                    Application.CurrentPageType = new RegionalMessage(Application, Message);
                    return;
                }

                // With exactly one match no dialog is shown. Message is passed on as it stands
                // after PrintReceipt.
                if (payments.Count == 1)
                {
                    PrintReceipt(payments.FirstOrDefault());
                    Application.CurrentPageType = new RegionalMessage(Application, Message);
                    return;
                }

                Page.ShowReceiptDialog(payments);
                // If ReceiptPayment is null after the dialog, nothing is printed and the page does
                // not change.
                if (Page.ReceiptPayment != null)
                {
                    PrintReceipt(Page.ReceiptPayment);
                    Application.CurrentPageType = new RegionalMessage(Application, Message);
                }   
            }
        }
    }
}
