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
	/// Класс Qiwi страницы проверки платежа, наследуемый от базового раздела <see cref="BaseValidationPage{T}"/>
	/// </summary>
    internal class QiwiValidation : BaseValidationPage<ui.themes.Qiwi.Validation>
	{
        public QiwiValidation(App app)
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

		private IBaseState EnterMoneyPage()
		{
            if (GUIElementFacade.IsFixedSummProvider(Application.Prepayment.Provider.Provider.ProviderId))
			{
				return new QiwiEnterMoneyFixedSum(Application);
			}
			return new QiwiEnterMoney(Application);
		}

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Back)
            {
                Application.CurrentPageType =
                    QiwiPageFactory.GetEnterNumberPage(Application, Application.Prepayment.Provider);
                return;
            }

            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new QiwiIndex(Application);
                return;
            }

            if (obj == NavigationBarButton.Next)
			{
                if (Application.FiscalServer.Mode == Core.Settings.Common.Fiscal.FiscalServerMode.FiscalFarm)
                {
                    Application.CurrentPageType = new QiwiValidationServer(Application);
                    return;
                }

                if (Application.FiscalServer.Mode == Core.Settings.Common.Fiscal.FiscalServerMode.Hard ||
                    Application.FiscalServer.Mode == Core.Settings.Common.Fiscal.FiscalServerMode.Agile)
                {
                    if (Application.PrintingIsAvailable)
                    {
                        Application.CurrentPageType = EnterMoneyPage();
                    }
                    else
                    {
                        Application.CurrentPageType = new QiwiWarning(Application);
                    }
                    return;
                }

                Application.CurrentPageType = EnterMoneyPage();
                return;
            }
        }
    }
}
