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
    /// <summary>
    /// Класс Qiwi страницы проверки платежа через серверную ФР, наследуемый от базового раздела <see cref="BaseValidationServerPage{T}"/>
    /// </summary>
    internal class QiwiValidationServer : BaseValidationServerPage<ui.themes.Qiwi.ValidationServer>
	{
        public QiwiValidationServer(App app)
            : base(app)
        {
		}

		public override void Inicialize()
		{
			base.Inicialize();
		}

		public override void BeforeNavigateOnNextPage()
		{
            base.BeforeNavigateOnNextPage();
        }

		public override void DownloadComplete()
		{
			base.DownloadComplete();
		}

		public override void Handle()
		{
			Application.CurrentPageType = new QiwiIndex(Application);
		}

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Back || obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new QiwiIndex(Application);
                return;
            }
        }

        protected override IBaseState NextPage
        {
            get { return new QiwiEnterMoney(Application); }
        }
    }
}
