/*
 * Number-entry step of the regional payment flow, generic over the WPF page that collects the
 * number. Next runs its checks in order. The provider must be enabled and the number must not be
 * on the black list; otherwise a RegionalMessage is shown. Simple-number providers then go to the
 * password page for a secret-menu user on the cellular page, to manual operator selection for the
 * unknown provider, or to Confirmation. Other providers go to Confirmation2. ChangeOperator also
 * opens manual selection in the mobile group.
 */
using System.Windows.Controls;
using Core.Settings.Common.Lists;
using GUIModel.Helpers;
using ZenneTro.UI.Base.Implementations;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalEnterNumber<T> : BaseEnterNumberPage<T> where T : Page, IEnterNumberPage, new()
    {
        public RegionalEnterNumber(App app) : base(app)
        {
        }

        #region Overrides of BaseStateType

        public override void Handle()
        {
            Application.CurrentPageType = new RegionalIndex(Application);
        }

        public override void Inicialize()
        {
            base.Inicialize();
        }

        public override void DownloadComplete()
        {
        }

        #endregion

        #region Overrides of BasePageType<T>

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu)
            {
                Application.CurrentPageType = new RegionalIndex(Application);
            }
            else if (obj == NavigationBarButton.Back)
            {
                Application.CurrentPageType = new RegionalMain(Application);
            }
            else if (obj == NavigationBarButton.Next)
            {
                if (Application.Prepayment.Provider.Provider.IsEnabled)
                {
                    // The typed number is checked against the black list before any
                    // provider-specific routing.
                    if (!ListsWrapper.InList(Page.Number, ListType.BlackList))
                    {
                        if (ProviderHelper.IsSimpleNumber(Application.Prepayment.Provider.Provider))
                        {
                            // The secret-menu check runs before the unknown-provider check. A
                            // secret-menu number typed on the cellular page therefore reaches
                            // RegionalEnterPassword whichever provider is selected.
                            if (IsCellularPage && Application.AuthData.IsSecretMenuUser(Page.Number))
                            {
                                Application.CurrentPageType = new RegionalEnterPassword(Application);
                                return;
                            }

                            // The literal provider id "unknown" sends the user to choose an
                            // operator by hand. ActiveElement is set to the mobile group before
                            // the page changes.
                            if (Application.Prepayment.Provider.Provider.ProviderId == "unknown")
                            {
                                Application.ActiveElement = GUIModel.Logic.GUIModelWrapper.GetGroupByCode("mobile");
                                Application.CurrentPageType = new RegionalManualSelection(Application);
                            }
                            else
                            {
                                Application.CurrentPageType = new RegionalConfirmation<Confirmation>(Application);
                            }
                        }
                        else
                        {
                            // Providers whose number is not simple use the Confirmation2 page type
                            // instead of Confirmation.
                            Application.CurrentPageType = new RegionalConfirmation<Confirmation2>(Application);
                        }
                    }
                    else
                    {
                        Application.CurrentPageType = new RegionalMessage(Application, "К сожалению, оплата на данный номер временно невозможна.");
                    }
                }
                else
                {
                    Application.CurrentPageType = new RegionalMessage(Application, "К сожалению, оплата в пользу данного оператора временно невозможна.");
                }
            }
        }

        protected override void Page_onControlButtonClick(ControlButton obj)
        {
            if (obj == ControlButton.ChangeOperator)
            {
                Application.ActiveElement = GUIModel.Logic.GUIModelWrapper.GetGroupByCode("mobile");
                Application.CurrentPageType = new RegionalManualSelection(Application);
            }
        }

        #endregion
    }
}
