using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using ui.themes.Qiwi;

using GUIModel.Helpers;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    internal class QiwiEnterContactPhone : Base.Implementations.BaseEnterContactPhonePage<ui.themes.Qiwi.EnterNumber.ContactPhone>
    {
        public QiwiEnterContactPhone(App app)
            : base(app)
        {
        }

        public override void Handle()
        {
            Application.CurrentPageType = new QiwiIndex(Application);
        }

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu) // В начальное меню
            {
                Application.CurrentPageType = new QiwiIndex(Application);
                return;
            }

            if (obj == NavigationBarButton.Back) // В начальное меню
            {
                Application.CurrentPageType = new QiwiMain(Application);
                return;
            }

            if (obj == NavigationBarButton.Next) // В неоплаченные платежи
            {
                Application.CurrentPageType = new QiwiPayments(Application);
                return;
            }
        }
    }
}
