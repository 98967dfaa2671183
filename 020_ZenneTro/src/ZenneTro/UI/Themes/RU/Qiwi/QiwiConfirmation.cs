using System.Windows.Controls;
using Core.Control.Statuses;
using Core.Settings.Common.Fiscal;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    internal class QiwiConfirmation<T> : BaseConfirmationPage<T> where T : Page, IConfirmationPage, new()
    {
        public QiwiConfirmation( App app ) : base( app )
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
            Application.CurrentPageType = new QiwiIndex( Application ); // стартовое меню
        }

        protected override void Page_onNavigationBarButtonClick( NavigationBarButton obj )
        {
            if ( obj == NavigationBarButton.Menu ) // В начальное меню
            {
                Application.CurrentPageType = new QiwiIndex( Application );
                return;
            }

            // назад, к номеру телефона
            if ( obj == NavigationBarButton.Back )
            {
                Application.CurrentPageType = QiwiPageFactory.GetEnterNumberPage( Application, Application.Prepayment.Provider );
                return;
            }

            // по нажатию кнопки Подтвердить
            if ( obj == NavigationBarButton.Next )
            {
                if ( StatusWrapper.HasFatalStatus )
                {
                    Application.CurrentPageType = new QiwiIndex( Application );
                    return;
                }

                if ( !Application.IsFiscalMode || Application.ValidateCashregister() )
                {
                    if ( Application.Prepayment.Provider.Provider.Validation != null &&  Application.Prepayment.Provider.Provider.Validation.IsValid)
                    {
                        Application.CurrentPageType = new QiwiValidation( Application ); // страница добавления клиента в справочники для идентификации
                    }
                    else 
                    if ( Application.FiscalServer.Mode == FiscalServerMode.FiscalFarm )
                    {
                        Application.CurrentPageType = new QiwiValidationServer( Application );
                    }
                    else if ( Application.FiscalServer.Mode == FiscalServerMode.Hard || Application.FiscalServer.Mode == FiscalServerMode.Agile )
                    {
                        if ( Application.PrintingIsAvailable)
                        {
                            Application.CurrentPageType = new QiwiEnterMoney( Application );
                        }
                        else
                        {
                            Application.CurrentPageType = new QiwiWarning( Application );
                        }
                    }
                    else
                    {
                        Application.CurrentPageType = new QiwiEnterMoney( Application ); // страница приема денег
                    }
                }
                else
                {
                    Application.CurrentPageType = new QiwiIndex( Application );
                }
                return;
            }
        }
    }
}
