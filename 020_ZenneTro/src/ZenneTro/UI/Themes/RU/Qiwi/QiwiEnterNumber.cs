using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using ui.themes.Qiwi;

using GUIModel.Helpers;
using GUIModel.Logic;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    class QiwiEnterNumber<T> : Base.Implementations.BaseEnterNumberPage<T> where T : System.Windows.Controls.Page, IEnterNumberPage, new()
    {
        public QiwiEnterNumber(App app)
            : base(app)
        {
        }


        public override void Handle()
        {
            Application.CurrentPageType = new QiwiIndex(Application);
        }

        public override void Inicialize()
        {
            base.Inicialize();
        }

        public override void DownloadComplete()
        {
        }

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu) // В начальное меню
            {
                Application.CurrentPageType = new QiwiIndex(Application);
                return;
            }

            // назад
            if (obj == NavigationBarButton.Back)
            {
                Application.CurrentPageType = new QiwiMain(Application);
                return;
            }

            // кнопка оплатить
            if (obj == NavigationBarButton.Next)
            {
                if (Application.Prepayment.Provider.Provider.IsEnabled)
                {
                    // не в предопределенном списке
                    if (!Core.Settings.Common.Lists.ListsWrapper.InList(Page.Number, Core.Settings.Common.Lists.ListType.BlackList))
                    {
                        if (GUIModel.Helpers.ProviderHelper.IsSimpleNumber(Application.Prepayment.Provider.Provider))
                        {
                            // проверка на первую страницу
                            if (IsCellularPage && Application.AuthData.IsSecretMenuUser(Page.Number))
                            {
                                Application.CurrentPageType = new QiwiEnterPassword(Application);
                                return;
                            }

                            if (Application.Prepayment.Provider.Provider.ProviderId == "unknown")
                            {
                                Application.ActiveElement = GUIModelWrapper.GetGroupByCode("mobile");
                                Application.CurrentPageType = new QiwiManualSelection(Application);
                                return;
                            }
                            else
                                Application.CurrentPageType = new QiwiConfirmation<ui.themes.Qiwi.Confirmation>(Application);
                        }
                        else
                        {
                            Application.CurrentPageType = new QiwiConfirmation<ui.themes.Qiwi.Confirmation2>(Application);
                        }
                    }
                    else
                    {
                        Application.CurrentPageType = new QiwiMessage(Application, "К сожалению, оплата на данный номер временно невозможна.");
                    }
                }
                else
                {
                    Application.CurrentPageType = new QiwiMessage(Application, "К сожалению, оплата в пользу данного оператора временно невозможна.");
                }
            }
        }

        protected override void Page_onControlButtonClick(ControlButton obj)
        {
            // в ручной выбор провайдера
            if (obj == ControlButton.ChangeOperator)
            {
                Application.ActiveElement = GUIModelWrapper.GetGroupByCode("mobile");
                Application.CurrentPageType = new QiwiManualSelection(Application);
            }
        }
    }
}
