/*
 * Regional start page. Handle jumps to NormeVoMain when NormeVo is the main page and lottery draws
 * have been loaded; otherwise it resets the timer and navigates the window to this page again.
 * Inicialize fills the page with two top-level buttons and, if the lottery is enabled, the NormeVo
 * button. The Payment, KioskInformation and Advertise control buttons lead to RegionalMain,
 * RegionalInformation and the NormeVo pages.
 */
using GUIModel.Model;
using ZenneTro.UI.Advert.NormeVo;
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Base.Implementations;
using ZenneTro.UI.Helpers;
using ZenneTro.UI.Themes.RU.Regional.Helpers;
using BellaTro.Enums;
using BellaTro.Static;
using ui.Shared.Structs;
using ui.themes.Regional;
using Core.Control.Commands;

namespace ZenneTro.UI.Themes.RU.Regional
{
    class RegionalIndex : BaseIndexPageType<Index>
    {
        public RegionalIndex(App app) : base(app)
        {
        }

        #region Overrides of BaseStateType

        public override void Handle()
        {
            // Both conditions are needed. Without loaded draws, the start page is shown even when
            // NormeVo is set as the main page.
            if (Application.NormeVoIsMainPage &&
                LotteryDraws.DrawsWasLoaded)
            {
                Application.CurrentPageType = new NormeVoMain(Application, false);
                return;
            }

            // This branch keeps the current page type. It re-navigates to its own page after
            // ResetTimer.
            ResetTimer();
            Application.NavigationWnd.Navigate(Page);
        }

        public override void Inicialize()
        {
            base.Inicialize();

            Page.SetTopLevelGroups(GUIElementFacade.GetTwoButtons());
            // No top providers are passed to the start page.
            Page.SetTopProviders(null);

            if (Application.NormeVoLotteryEnable)
            {
                Page.ShowNormeVoButton();
            }
        }

        #endregion

        #region Implementation of IBaseState

        public override void BeforeNavigateOnNextPage()
        {
        }

        public override void DownloadComplete()
        {
            base.DownloadComplete();
        }

        #endregion

        #region Overrides of BasePageType<Index>

        protected override void Page_onUIElementClick(GUIElement obj)
        {
            base.Page_onUIElementClick(obj);
            var page = RegionalPageFactory.GetPage(Application, obj);
            if (page != null)
            {
                Application.CurrentPageType = page;
            }
        }

        protected override void Page_onControlButtonClick(ControlButton obj)
        {
            if (obj == ControlButton.Payment)
            {
                Application.CurrentPageType = new RegionalMain(Application);
            }
            else if (obj == ControlButton.KioskInformation)
            {
                Application.CurrentPageType = new RegionalInformation(Application);
            }
            else if (obj == ControlButton.Advertise)
            {
                if (LotteryDraws.DrawsWasLoaded)
                {
                    Application.CurrentPageType = new NormeVoMain(Application, true);
                    return;
                }

                // Draws are not loaded yet, so a NormeVoSmartPing command is queued and a wait
                // message is shown. NormeVoPage.Index is handed to that message page.
                CommandController.AddCommands(new[] { Command.NormeVoSmartPing });

                var message = "В данный момент мы загружаем доступные тиражи. Повторите попытку немного позже.";
                Application.CurrentPageType = new NormeVoMessage(Application, "Пожалуйста подождите", message, NormeVoPage.Index);
            }
        }

        #endregion
    }
}
