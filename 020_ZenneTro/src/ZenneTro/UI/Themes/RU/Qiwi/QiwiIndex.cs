using Core.Control.Commands;
using Core.Control.Statuses;
using GUIModel.Helpers;
using GUIModel.Logic;
using GUIModel.Model;
using Helpers.Tracing;
using ZenneTro.UI.Advert.NormeVo;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using BellaTro.Enums;
using BellaTro.Static;
using ui.Shared;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    class QiwiIndex : BaseIndexPageType<Index>
    {
        public QiwiIndex( App app ) : base( app )
        {
        }

        public override void Handle()
        {
            if ( Application.NormeVoIsMainPage && LotteryDraws.DrawsWasLoaded )
            {
                Application.CurrentPageType = new NormeVoMain( Application, false );
                return;
            }

            ResetTimer();
            Application.NavigationWnd.Navigate( Page );
        }

        public override void Inicialize()
        {
            base.Inicialize();

            #region новая версия инициализации элементов на странице

            Page.SetTopLevelGroups( GUIElementFacade.GetTwoButtonsQiwi() );

            #endregion

            Page.SetTopProviders( null );

            if ( Application.NormeVoLotteryEnable )
            {
                Page.ShowNormeVoButton();
            }
        }

        public override void BeforeNavigateOnNextPage()
        {
        }

        public override void DownloadComplete()
        {
            base.DownloadComplete();
        }

        protected override void Page_onUIElementClick( GUIModel.Model.GUIElement obj )
        {
            base.Page_onUIElementClick( obj );

            IBaseState nextPage = QiwiPageFactory.GetPage( Application, obj );
            if ( nextPage != null )
            {
                Application.CurrentPageType = nextPage;
            }
        }

        protected override void Page_onControlButtonClick( ControlButton obj )
        {
            // информация о состоянии устройств
            if ( obj == ControlButton.KioskInformation )
            {
                Application.CurrentPageType = new QiwiInformation( Application );
                return;
            }

            // главное меню
            if ( obj == ControlButton.Payment )
            {
                Application.CurrentPageType = new QiwiMain( Application );
                return;
            }

            // лотереи Столото
            if ( obj == ControlButton.Advertise )
            {
                if (LotteryDraws.DrawsWasLoaded )
                {
                    Application.CurrentPageType = new NormeVoMain( Application, true );
                    return;
                }
                else
                {
                    // по нажатию кнопки запрашиваются тиражи
                    CommandController.AddCommands( new Command[] { Command.NormeVoSmartPing } );

                    const string s = "В данный момент мы загружаем доступные тиражи. Повторите попытку немного позже.";
                    Application.CurrentPageType = new NormeVoMessage( Application, "Пожалуйста подождите", s, NormeVoPage.Main );
                    return;
                }
            }
        }
    }
}
