/*
 * Drives the page where the player picks a Loto 4x20 combination, working the same way as the
 * Joker page. It can open with a random combination. Back returns to the main page, and Next goes
 * to phone entry unless the terminal can't take payments. Before leaving, it copies the
 * combination, cost, draw, draw count and multiplier into the static LotteryCurrentGame, which the
 * payment pages read. On a timeout, Handle logs the player out.
 */
using System;

using Core.Control.Statuses;

using GUIModel;

using Helpers;
using Helpers.Tracing;
using hardware.Common.Enums;

using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.RequestResponse;
using BellaTro.Static;
using BellaTro.Draws;

using ZenneTro.UI.Base.Implementations;

using ui.advert.NormeVo;
using ui.advert.NormeVo.Controls;
using ui.advert.NormeVo.Helpers;
using ui.Shared.Structs;
using ZenneTro.UI.Advert.NormeVo.Helpers;

namespace ZenneTro.UI.Advert.NormeVo
{
    class NormeVoLoto4x20 : BasePageType<ui.advert.NormeVo.Loto4x20>
    {
        private bool Randomize { get; set; }
        private LotteryMusicPlayer MusicPlayer { get; set; }
        public NormeVoLoto4x20(App app, bool randomize = false) : base(app)
        {
            this.MusicPlayer = new LotteryMusicPlayer(app.SoundsIsOn);
            Randomize = randomize;
            Page = new Loto4x20();
            Page.onControlButtonClick += new Action<NormeVoControlButton>(Page_onControlButtonClick);
            // The selection sound plays only for a manual pick. A random pick is filled in later
            // by DownloadComplete.
            if (!Randomize) MusicPlayer.PlaySound(LotterySound.SelectCombination);
        }
        void Page_onControlButtonClick(NormeVoControlButton obj)
        {
            switch (obj)
            {
                case NormeVoControlButton.Back:
                    base.Application.CurrentPageType = new NormeVoMain(base.Application, false);
                    return;
                case NormeVoControlButton.PlaySound:
                    MusicPlayer.PlaySound(this.Page.Sound);
                    return;
                default:
                    if (obj == NormeVoControlButton.Next)
                    {
                        // A fatal terminal status or unavailable printing leads to a message page
                        // instead of phone entry.
                        if (StatusWrapper.HasFatalStatus || (!base.Application.PrintingIsAvailable))
                        {
                            var msg1 = @"Aвтомат временно не принимает платежи";
                            var msg2 = @"Попробуйте повторить операцию позже";
                            base.Application.CurrentPageType = new NormeVoMessage(base.Application, msg1, msg2, NormeVoPage.Main);
                            return;
                        }
                        base.Application.CurrentPageType = new NormeVoPhone(base.Application);
                    }
                    // Buttons other than Back, PlaySound and Next are ignored.
                    return;
            }
        }

        public override void Inicialize()
        {
        }

        public override void BeforeNavigateOnNextPage()
        {
            // These values are copied on every navigation away, so NormeVoEnterSum later gets this
            // page's cost and limits.
            LotteryCurrentGame.Game = NormeVoGame.Loto4x20;
            LotteryCurrentGame.Combination = Page.Combination;
            LotteryCurrentGame.CombinationCost = Page.CombinationCost;
            LotteryCurrentGame.DrawNumber = Page.DrawNumber;
            // The sale stop time comes from the Loto 4x20 draw data.
            LotteryCurrentGame.StopSale = LotteryDraws.Loto4x20Draw.SaleStop;
            LotteryCurrentGame.DrawsCount = Page.DrawsCount;
            LotteryCurrentGame.Multiplier = Page.Multiplier;
        }

        public override void DownloadComplete()
        {
            if (Randomize) Page.RandomizeCombination();
        }

        public override int TimeOnPage
        {
            get { return 300; }
        }

        public override void Handle()
        {
            // The player is logged out only when the page timed out, before it returns to the main
            // page.
            if (TimedOut) LotteryPlayer.LogOut();
            Application.CurrentPageType = new NormeVoMain(Application, false);
        }

        public override bool MayBeRefresh
        {
            get
            {
                return true;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
