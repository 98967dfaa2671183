/*
 * Regional contact-phone entry page. Menu and Handle go back to RegionalIndex, Back goes to
 * RegionalMain and Next goes on to RegionalPayments. Any other navigation button is ignored.
 */
using ZenneTro.UI.Base.Implementations;
using ui.Shared.Structs;
using ui.themes.Regional.EnterNumber;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalEnterContactPhone : BaseEnterContactPhonePage<ContactPhone>
    {
        public RegionalEnterContactPhone(App app) : base(app)
        {
        }

        #region Overrides of BaseStateType

        public override void Handle()
        {
            // Handle leads to the start page, the same as Menu.
            Application.CurrentPageType = new RegionalIndex(Application);
        }

        #endregion

        #region Overrides of BasePageType<ContactPhone>

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            // The target page depends only on the button pressed. Nothing typed on the page is
            // read in this class.
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new RegionalIndex(Application);
            }
            else if (obj == NavigationBarButton.Back)
            {
                Application.CurrentPageType = new RegionalMain(Application);
            }
            else if (obj == NavigationBarButton.Next)
            {
                Application.CurrentPageType = new RegionalPayments(Application);
            }
        }

        #endregion
    }
}
