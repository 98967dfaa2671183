using GUIModel.Model;
using GUIModel.Model.ProviderModel.Fields;
using Helpers;
using Network;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
	internal class QiwiManualSelection: BaseProvidersPage<Providers>
	{
		public QiwiManualSelection(App app) : base(app)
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

        protected override void Page_onUIElementClick(GUIElement obj)
        {
            if (obj is ProviderElement)
            {
                Application.ActiveElement = Application.Prepayment.Provider = obj as ProviderElement;
                if (Application.Prepayment.Provider.Provider.IsEnabled)
                {
                    Application.CurrentPageType = new QiwiConfirmation<ui.themes.Qiwi.Confirmation>(Application);
                }
                else
                {
                    Application.CurrentPageType = new QiwiMessage(Application, "К сожалению, оплата в пользу данного оператора временно невозможна.");
                }
            }

            if (obj is GroupElement)
		    {
                Application.ActiveElement = obj;
		        Application.CurrentPageType = new QiwiManualSelection(Application);
		    }
        }

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new QiwiMain(Application);
                return;
            }

            if (obj == NavigationBarButton.FindProvider)
            {
                Page.Warning("Данный функционал на этой странице недоступен.");
                return;
            }
        }
    }
}
