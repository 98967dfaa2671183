/*
 * Drives the screen where a lottery player brings the balance up to the cost of a combination,
 * using Application.Prepayment as the shared payment record. The constructor clears the prepayment
 * and fills in its provider, maximum sum and phone requisites. Inicialize shows these limits and
 * the player's balance delta on the page. DownloadComplete turns that balance into denomination
 * entries capped at the combination cost. Navigation-bar clicks lead to Handle, to cashless
 * payment, to a background balance return, or to other pages. BeforeNavigateOnNextPage aborts any
 * background thread still running when the page is left.
 */
using System;
using System.Threading;
using System.Timers;

using Core.Finances.Commissions;
using Core.Finances.Payments.Model;

using GUIModel.Logic;
using GUIModel.Model;

using Helpers;
using Helpers.Tracing;


using ZenneTro.UI.Advert.NormeVo.Helpers;

using ZenneTro.UI.Base.Implementations;

using System.Windows;
using System.Windows.Controls;

using hardware.Common.Enums;
using BellaTro.Static;

using ui.Shared.Structs;

using BellaTro.Enums;

using ui.advert.NormeVo.Controls;
using ui.advert.NormeVo.Helpers;

namespace ZenneTro.UI.Advert.NormeVo
{
    class NormeVoEnterSum : BaseEnterMoneyPage<ui.advert.NormeVo.EnterSum>
    {
        private LotteryMusicPlayer MusicPlayer { get; set; }
        private Thread ReturnThread { get; set; }
        private Thread CardpayThread { get; set; }

        public NormeVoEnterSum(App app)
            : base(app)
        {
            this.MusicPlayer = new LotteryMusicPlayer(app.SoundsIsOn);
            // Cleared before the provider and requisites are set, so nothing from an earlier
            // payment carries into this one.
            base.Application.Prepayment.Clear();
            var provider             = GUIModelWrapper.GetProviderById("4050d");
            // The upper limit is the top-up limit plus one combination cost, and Inicialize passes
            // the same expression to SetPaymentSize, so the two must change together.
            provider.Provider.MaxSum = NormeVoLimit.MaxEnterSum + LotteryCurrentGame.CombinationCost;
            base.Application.Prepayment.Provider     = provider;
            base.Application.Prepayment.Requisites   = LotteryCurrentGame.PhoneNumber.ToString();
        }

        public override void Inicialize()
        {
            CommissionsWrapper.ClearCommission();
            this.Page.SetProvider(base.Application.Prepayment.Provider);
            this.Page.SetPaymentSize(LotteryCurrentGame.CombinationCost, NormeVoLimit.MaxEnterSum + LotteryCurrentGame.CombinationCost);
            this.Page.SetAllSum(LotteryPlayer.BalanceDelta);
            this.Page.SetSum(LotteryPlayer.BalanceDelta);
            this.Page.SetCommission(decimal.Zero);
            this.Page.OnNavigationBarButtonClick += new Action<NavigationBarButton>(Page_onNavigationBarButtonClick);
            // The card button appears only when a cashless device exists and its model value is
            // non-zero.
            if (base.Application.Cashless != null)
            if (base.Application.Cashless.CashlessModel != 0)
            {
                this.Page.ShowCashlessButton();
            }
            // The prompt sound plays only while the balance is still short of the combination
            // cost.
            if (LotteryPlayer.BalanceDelta < LotteryCurrentGame.CombinationCost)
            {
                this.MusicPlayer.PlaySound(LotterySound.EnterMoney);
            }
        }

        public override void BeforeNavigateOnNextPage()
        {
            base.BeforeNavigateOnNextPage();
            // Aborting and clearing the threads keeps a background return from touching this page
            // after navigation, and a second call then skips them.
            if (ReturnThread != null)
            {
                ReturnThread.Abort();
                ReturnThread = null;
            }
            if (CardpayThread != null)
            {
                CardpayThread.Abort();
                CardpayThread = null;
            }
        }

        public override int TimeOnPage
        {
            // Reports the largest possible int, so the page sets no practical time limit of its
            // own.
            get { return int.MaxValue; }
        }

        public override void DownloadComplete()
        {
            base.DownloadComplete();
            // The balance is floored and split greedily into notes and coins, never letting
            // AmountAll pass the rounded-up cost. If AmountAll sums the added entries, a balance
            // of 1234.7 with a cost of 300 skips 5000, 1000 and 500, adds 100 three times and
            // stops at 300. The break leaves only the inner loop, so smaller denominations are
            // still tried.
            var moneys = (int)Math.Floor(BellaTro.Static.LotteryPlayer.BalanceDelta); 
            foreach (var money in new[] { 5000, 1000, 500, 100, 50, 10, 5, 2, 1 })
            {
                while (moneys >= money)
                {
                    if (base.Application.Prepayment.AmountAll + money > Math.Ceiling(LotteryCurrentGame.CombinationCost))
                    {
                        break;
                    }
                    moneys -= money;
                    // Values of 10 and above are recorded as banknotes, and smaller ones as coins.
                    base.Application.Prepayment.Moneys.Add((money >= 10) ? MoneyTypeEnum.Banknote : MoneyTypeEnum.Coin, money);
                }
            }
            // Amount is set to the full total, so the displayed sum and the total agree.
            base.Application.Prepayment.Amount = base.Application.Prepayment.AmountAll;
            this.Page.SetAllSum(base.Application.Prepayment.AmountAll);
            this.Page.SetSum(base.Application.Prepayment.Amount);
        }

        public override void Handle()
        {
            // Any non-zero total counts as success and opens ticket purchase. A zero total records
            // a failed attempt and shows a message that leads back to the main page.
            if (base.Application.Prepayment.AmountAll != 0)
            {
                Logs.Message( string.Format( "Платеж принят. Провайдер: {0}, сумма: {1}, номер {2}", base.Application.Prepayment.Provider.UIElement.Label, base.Application.Prepayment.AmountAll, base.Application.Prepayment.Requisites ) );
                base.Application.AttemptCounter.AddSuccessAttempt();
                base.Application.CurrentPageType = new NormeVoBuyTicket(base.Application);
                return;
            }
            Logs.Message("Платеж завершился неудачей");
            base.Application.AttemptCounter.AddUnsuccessAttempt();
            base.Application.CurrentPageType = new NormeVoMessage(base.Application, "Платеж завершился неудачей", "Сумма внесенных средств слишком мала", NormeVoPage.Main);
        }

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            // While the bill acceptor is busy, every click is ignored except DeactivateAccept, and
            // that one stops only the coin acceptor.
            if (base.Application.BillAcceptor != null)
            if (base.Application.BillAcceptor.IsBusy)
            {
                if (obj == NavigationBarButton.DeactivateAccept)
                {
                    base.Application.DeactivateCoinAcceptor();
                }
                return;
            }
            // Clicks are ignored entirely while a cashless operation is in progress.
            if (base.Application.Cashless != null)
            if (base.Application.Cashless.OperationInProgress)
            {
                return;
            }
            switch (obj)
            {
                case NavigationBarButton.Sound:
                    this.MusicPlayer.PlaySound(this.Page.Sound);
                    return;
                case NavigationBarButton.Next:
                    this.Handle();
                    return;
                case NavigationBarButton.CardPay:
                    // Cashless payment is started for the remaining sum shown on the page.
                    base.Application.ActivateCashless(this.Page.RemainSum);
                    return;
                case NavigationBarButton.Back:
                    // The wait grid stays up until ReturnBalance, running on its own thread, calls
                    // Page.Return.
                    this.Page.ShowWaitGrid();
                    this.ReturnThread = new Thread(new ThreadStart(() => ReturnBalance()));
                    this.ReturnThread.Start();
                    return;
                case NavigationBarButton.Skip:
                    base.Application.CurrentPageType = new NormeVoPhone(base.Application);
                    return;
                case NavigationBarButton.Menu:
                    base.Application.CurrentPageType = new NormeVoMain(base.Application);
                    return;
                case NavigationBarButton.DeactivateAccept:
                    // This is the only case that falls through to the three deactivate calls after
                    // the switch.
                    break;
                default:
                    return;
            }
            base.Application.DeactivateBillAcceptor();
            base.Application.DeactivateCoinAcceptor();
            base.Application.DeactivateCashless();
        }

        private void ReturnBalance()
        {
            try
            {
                if ((BellaTro.Static.LotteryPlayer.LoggedIn)
                    && (BellaTro.Static.LotteryPlayer.BalanceDelta > decimal.Zero))
                {
                    // The balance is zeroed before the return payment and restored only when
                    // AddPayment reports failure. The same sum is passed as both amounts, with
                    // zero as the next amount.
                    var returnSum = BellaTro.Static.LotteryPlayer.BalanceDelta;
                    BellaTro.Static.LotteryPlayer.BalanceDelta = decimal.Zero;
                    LotteryFiscalCheck check;
                    var payment = new LotteryPayment(base.Application);
                    if (!payment.AddPayment("4050r", BellaTro.Static.LotteryPlayer.PhoneNumber.ToString(), returnSum, returnSum, decimal.Zero, false, out check))
                        BellaTro.Static.LotteryPlayer.BalanceDelta = returnSum;
                }
            }
            catch (Exception e)
            {
                Logs.Trace("NormeVoEnterSum.ReturnBalance()", e, TraceCategoryEnum.Error);
            }
            // Runs whether the return succeeded, failed or threw, so the wait state always ends.
            this.Page.Return();
        }
    }
}
