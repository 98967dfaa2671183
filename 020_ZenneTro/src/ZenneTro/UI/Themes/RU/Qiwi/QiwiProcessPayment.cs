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
	/// Класс Qiwi страницы обработки платежа, наследуемый от базового раздела <see cref="BaseProcessPaymentPage{T}"/>
	/// </summary>
    internal class QiwiProcessPayment : BaseProcessPaymentPage<ui.themes.Qiwi.ProcessPayment>
	{
		public QiwiProcessPayment(App app) : base(app)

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
			Application.CurrentPageType = new QiwiReady(Application);
		}

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
        }

        protected override IBaseState ReadyPage
        {
            get { return new QiwiReady(Application); }
        }

        protected override IBaseState EMailPage
        {
            get { return new QiwiEMail(Application); }
        }
    }
}
