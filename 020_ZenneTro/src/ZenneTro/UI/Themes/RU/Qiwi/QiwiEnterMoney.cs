using Core.Settings.Common.Fiscal;
using Helpers.Tracing;
using ZenneTro.UI.Base.Implementations;
using ui.Shared;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    /// <summary>
    /// Реализация страницы ввода денег
    /// </summary>
    class QiwiEnterMoney : BaseEnterMoneyPage<EnterMoney>
    {
        public QiwiEnterMoney( App app ) : base( app )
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
            if ( Application.Prepayment.AmountAll != 0 )
            {
                Logs.Message( string.Format( "Платеж принят. Провайдер: {0}, сумма: {1}, номер {2}",
                    Application.Prepayment.Provider.UIElement.Label, Application.Prepayment.AmountAll, Application.Prepayment.Requisites ) );

                Application.AttemptCounter.AddSuccessAttempt();


                if ( Application.FiscalServer.Mode == FiscalServerMode.FiscalFarm || Application.FiscalServer.Mode == FiscalServerMode.FiscalSupport )
                {
                    Application.CurrentPageType = new QiwiProcessPayment( Application );
                }
                else if ( Application.FiscalServer.Mode == FiscalServerMode.Hard || Application.FiscalServer.Mode == FiscalServerMode.Agile )
                {
                    // если печатаем чек, то принтер не должен быть пустой
                    if ( Application.PrintingIsAvailable )
                    {
                        Application.CurrentPageType = new QiwiProcessPayment( Application );
                    }
                    else
                    {
                        Application.CurrentPageType = new QiwiEMail( Application );
                    }
                }
                else
                {
                    // для того чтобы технология ККТ работала на старых(но не нулевых) профилях, которые не знают о данной настройке
                    // в этом случае при оплате задавать условие, что чек не печатается
                    if ( Application.OtherSettings.NotPrintChecks )
                    {
                        Application.CurrentPageType = new QiwiEMail( Application );
                        return;
                    }

                    Application.CurrentPageType = new QiwiReady( Application );
                }
            }
            else
            {
                Logs.Message( "Платеж завершился неудачей" );

                Application.AttemptCounter.AddUnsuccessAttempt();

                
                Application.CurrentPageType = new QiwiIndex( Application );
            }
        }

        protected override void Page_onNavigationBarButtonClick( NavigationBarButton obj )
        {
            // Кнопка отмены
            if ( obj == NavigationBarButton.Menu ||  obj == NavigationBarButton.Back)
            {
                // пока купюроприемник занят, никакое действие не происходит
                if ( Application.BillAcceptor != null )
                {
                    if (Application.BillAcceptor.IsBusy)
                    {
                        return;
                    }
                }
                Handle();
                return;
            }
        }
    }
}
