using System.Collections.Generic;
using Helpers;
using Network;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using GUIModel.Logic;
using GUIModel.Model;
using ui.Shared.Structs;
using ui.themes.Qiwi;
using ZenneTro.UI.Base.Abstractions;
using GUIModel.Model.ProviderModel.Fields;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    internal class QiwiMain : BaseIndexPageType<Main>
	{
		public QiwiMain(App app) : base(app)
		{
		}

		public override void Handle()
		{
			Application.CurrentPageType = new QiwiIndex(Application);
		}

		public override void Inicialize()
		{
			base.Inicialize();
		    IList<GUIElement> groups = GUIElementFacade.GetTopLevelGroups(InterfaceTheme.Qiwi);
			Page.SetTopLevelGroups(groups);
			Page.SetTopProviders(GUIElementFacade.GetTopProviders(InterfaceTheme.Qiwi, Application.OtherSettings.HideDisabledProviders));

            if (Application.SoundsIsOn && Application.PreviousPageType is QiwiIndex) Player.PlaySound("Main.wav");
		}

		public override void BeforeNavigateOnNextPage()
		{
		    
		}

		public override void DownloadComplete()
		{
			base.DownloadComplete();
		}

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new QiwiIndex(Application);
                return;
            }

            if (obj == NavigationBarButton.FindProvider)
            {
                Application.CurrentPageType = new QiwiFindProvider(Application);
                return;
            }

            if (obj == NavigationBarButton.DuplicateCheck)
            {
                Application.CurrentPageType = new QiwiReceiptCopy(Application);
                return;
            }
        }

        protected override void Page_onUIElementClick(GUIElement obj)
        {
            base.Page_onUIElementClick(obj);
            var page = QiwiPageFactory.GetPage(Application, obj);
            
            if (page != null)
            {
                 Application.CurrentPageType = page;
            }
        }
	}
}
