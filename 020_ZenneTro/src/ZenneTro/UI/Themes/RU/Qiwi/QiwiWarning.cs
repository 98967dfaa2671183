using Network;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
	internal class QiwiWarning : BaseMessagePage<Warning>
	{
        public QiwiWarning(App app)
            : base(app, string.Empty)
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
                if (GUIElementFacade.IsFixedSummProvider(Application.Prepayment.Provider.Provider.ProviderId))
                {
                    Application.CurrentPageType = new QiwiEnterMoneyFixedSum(Application);
                    return;
                }
                Application.CurrentPageType = new QiwiEnterMoney(Application);
                return;
            }
        }
    }
}
