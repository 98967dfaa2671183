using System.Linq;
using GUIModel.Logic;
using GUIModel.Model;
using Helpers;
using Network;
using Qiwi.ConfigurationHelpers;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
	internal class QiwiProviders : BaseProvidersPage<ui.themes.Qiwi.Providers>
    {
        public QiwiProviders(App app) : base(app)
        {
        }

		public override void Inicialize()
		{
			Page.OnControlButtonClick += Page_onControlButtonClick;
		    Page.OnNavigationBarButtonClick += Page_onNavigationBarButtonClick;
		    Page.OnUIElementClick += Page_onUIElementClick;

            if (Application.SoundsIsOn && !(Application.PreviousPageType is QiwiProviders)) Player.PlaySound("Providers.wav");

		    GroupElement groupElement = Application.ActiveElement as GroupElement;
            if (groupElement != null && groupElement.GroupCode.Equals("utilities") && Application.PreviousPageType is QiwiMain)
            {
                GroupElement subject = GUIModelWrapper.GetGroupByCode(string.Format("subject{0}", Application.CurrentSubject.ToString("00")));
                if (subject != null)
                {
                    Page.SetSubject(subject.UIElement.Label, subject.UIElement.Image);
                    Page.SetElement(subject, Application.OtherSettings.HideDisabledProviders);
                    return;
                }
            }

            Page.SetElement(Application.ActiveElement, Application.OtherSettings.HideDisabledProviders);

            if (Application.PreviousPageType is QiwiProviders && Application.GUIHistory.Count >= 2)
            {
                Page.SetBackButton();
            }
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
            base.Page_onUIElementClick(obj);
            var page = QiwiPageFactory.GetPage(Application, obj);

            if (page != null)
            {
                Application.CurrentPageType = page;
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
                Application.CurrentPageType = new QiwiFindProvider(Application);
				return;
			}

            if (obj == NavigationBarButton.Back && Application.GUIHistory.Count != 0)
            {
                Application.GUIHistory.Pop();

                if (Application.GUIHistory.Count != 0)
                {
                    GUIElement element = Application.GUIHistory.ToArray()[0];
                    Application.ActiveElement = element;
                    IBaseState page = QiwiPageFactory.GetPage(Application, element);
                    if (page != null)
                    {
                        Application.CurrentPageType = page;
                    }
                    return;
                }
            }
		}

		protected override void Page_onControlButtonClick(ControlButton obj)
        {
            if (obj == ControlButton.ChangeSubject)
            {
                GroupElement group = GUIModelWrapper.GetGroupByCode("utilities");
                if (group != null)
                {
                    Page.ClearSubject();
                    Page.SetElement(group, Application.OtherSettings.HideDisabledProviders);
                }
            }

            if (obj == ControlButton.AddProvider)
            {
                Application.CurrentPageType = new QiwiAddProvider(Application);
            }

            if (obj == ControlButton.AlreadyPay)
            {
                Application.CurrentPageType = new QiwiEnterContactPhone(Application);
            }
        }
    }
}
