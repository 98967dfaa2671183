using Network;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Implementations;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
	internal class QiwiMessage : BaseMessagePage<Message>
	{
		public QiwiMessage(App app, string message)
			: base(app, message)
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
            }
        }
    }
}
