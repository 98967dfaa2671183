/*
 * Shows the header, message and fiscal checks of a finished lottery operation and decides where
 * the customer goes next. The email button opens NormeVoEmail with the page's checks and the same
 * return flag. Any other button, or the timeout, runs Handle.
 */
#region using

using System;
using System.Collections.Generic;
using ZenneTro.UI.Base.Implementations;
using ui.advert.NormeVo;
using BellaTro.Enums;
using BellaTro;

#endregion using

namespace ZenneTro.UI.Advert.NormeVo
{
    internal class NormeVoResult : BasePageType<Result>
    {
        private string Message { get; set; }
        /// <summary>
        /// When false, the customer goes to the main page instead of the cabinet; NormeVoBuyTicket
        /// passes false.
        /// </summary>
        private bool ReturnToCabinet { get; set; }

        public NormeVoResult(App app, string header, string message, List<ui.advert.NormeVo.Helpers.LotteryFiscalCheck> checks, bool returnToCabinet = true)
            : base(app)
        {
            Message = message;
            ReturnToCabinet = returnToCabinet;
            Page = new Result(header, message, checks);            
            Page.onControlButtonClick += new Action<NormeVoControlButton>(Page_onControlButtonClick);
        }

        public override void Inicialize()
        {
        }

        public override void BeforeNavigateOnNextPage()
        {
        }
        public override void DownloadComplete()
        {
        }

        private void Page_onControlButtonClick(NormeVoControlButton cb)
        {
            if (cb == NormeVoControlButton.Email)
            {
                Application.CurrentPageType = new NormeVoEmail(Application, Page.Checks, ReturnToCabinet);
            }
            else
            {
                Handle();
            }
        }

        public override int TimeOnPage
        {
            get
            {
                return 120;
            }
        }

        public override void Handle()
        {
            // On timeout the player is logged out and the main page is shown, whatever
            // ReturnToCabinet says.
            if (TimedOut)
            {
                BellaTro.Static.LotteryPlayer.LogOut();
                Application.CurrentPageType = new NormeVoMain(Application, false);
            }
            else if (ReturnToCabinet)
                Application.CurrentPageType = new NormeVoCabinet(Application);
            else
                Application.CurrentPageType = new NormeVoMain(Application, false);
        }

        public bool MayBeRefresh
        {
            get
            {
                return true;
            }
        }
    }
}
