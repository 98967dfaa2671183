using System.Net.Mail;
using Network;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
	internal class QiwiReady : BaseReadyPage<ui.themes.Qiwi.Ready>
	{
        public QiwiReady(App app)
            : base(app)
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
			base.DownloadComplete();
		}

		public override void Handle()
		{
			Application.CurrentPageType = new QiwiIndex(Application);
		}

        protected override void Page_onUIElementClick(GUIModel.Model.GUIElement obj)
        {
            base.Page_onUIElementClick(obj);
            IBaseState page = QiwiPageFactory.GetPage(Application, obj);

            if (page != null)
            {
                Application.CurrentPageType = page;
            }
        }

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new QiwiIndex(Application);
                return;
            }
        }

	}
}
