/*
 * Base for the money entry page. Inicialize sets the commission for the selected provider and
 * resets the displayed sums. DownloadComplete switches on the bill and coin acceptors, and
 * BeforeNavigateOnNextPage switches them and cashless off again. The auto refresh is held back
 * while money is still being accepted.
 */
using System;

using Core.Finances.Commissions;
using Core.Settings.Common.Lists;

using Helpers;
using Helpers.Tracing;

using GUIModel.Model.ProviderModel;

using ui.Shared.PageInterfaces;
using ZenneTro.UI.Helpers;

using System.Windows;
using System.Windows.Controls;

namespace ZenneTro.UI.Base.Implementations
{
    /// <summary>
    /// Реализация базовой страницы с отображением данных, вводимых плательщиком
    /// </summary>
    internal abstract class BaseEnterMoneyPage<T> : BasePageType<T> where T : Page, IEnterMoneyPage, new()
    {
        /// <summary>
        /// Hard cap on time spent on this page. Once it passes, MayBeRefresh allows a refresh even
        /// while money is being accepted.
        /// </summary>
        protected readonly TimeSpan MAX_PAGE_TIME = TimeSpan.FromMinutes(15);

        /// <summary>
        /// Создание базовой страницы с формой вводимых денег
        /// </summary>
        protected BaseEnterMoneyPage(App app)
            : base(app)
        {
            Page = new T();
        }

        #region Методы

        /// <summary>
        /// Подготовка страницы для перехода
        /// </summary>
        public override void Inicialize()
        {
            base.Inicialize();
            // Unlike the confirmation page, there is no null check here: a provider must already
            // be chosen, or this line throws.
            Provider provider = Application.Prepayment.Provider.Provider;

            // The current provider must be set first, because ClearCommission below and
            // CommissionDescription depend on the commission state it selects.
            CommissionsWrapper.SetCurrentProvider(provider);

            // Zero commission applies when the requisites are in the stored white list or in the
            // application's white list. The null check on Application.WhiteList is evaluated
            // before Numbers is read.
            if (Core.Settings.Common.Lists.ListsWrapper.InList(Application.Prepayment.Requisites, ListType.WhiteList) ||
                Application.WhiteList != null && Application.WhiteList.Numbers.Contains(Application.Prepayment.Requisites))
            {
                CommissionsWrapper.ClearCommission();
            }

            ((IConfirmationPage) Page).SetProvider(Application.Prepayment.Provider);
            // The limits come from the provider, and the sum, total and commission displays all
            // start at 0 until money arrives.
            Page.SetPaymentSize(provider.MinSum, provider.MaxSum);
            Page.SetAllSum(0);
            Page.SetSum(0);
            Page.SetCommission(0);
            Page.SetCommissionText(CommissionsWrapper.CommissionDescription, Application.OtherSettings.ShowCommission);
            UIHelper.DrawRequisites(provider, (IConfirmationPage) Page, Application.Prepayment.Requisites);

            if (Application.SoundsIsOn)
            {
                Player.PlaySound("EnterMoney.wav");
            }
        }

        /// <summary>
        /// Все необходимые данные получены
        /// </summary>
        public override void DownloadComplete()
        {
            // Acceptors are switched on only after data loading completes, and each time this runs
            // one more attempt is counted.
            Application.ActivateBillAcceptor();
            Application.ActivateCoinAcceptor();

            Logs.Message($"Ожидаем прием платежа на номер {Application.Prepayment.Requisites}");
            Application.AttemptCounter.AddAttempt();
        }

        /// <summary>
        /// Вызывается перед тем как переключить страницу
        /// </summary>
        public override void BeforeNavigateOnNextPage()
        {
            // All three payment devices are switched off before leaving, whichever page comes
            // next.
            Application.DeactivateBillAcceptor();
            Application.DeactivateCoinAcceptor();
            Application.DeactivateCashless();
        }

        /// <summary>
        /// Overrides the base 90 seconds. Under the timer rules in BasePageType, the first check
        /// comes at 181 s and later checks every 10 s.
        /// </summary>
        public override int TimeOnPage => 180;

        public override bool MayBeRefresh
        {
            get
            {
                // Example: a page created 16 minutes ago returns true here, even if the bill
                // acceptor is busy.
                if (DateTime.Now.Subtract(CreateTime) > MAX_PAGE_TIME)
                {
                    return true;
                }

                if (Application.BillAcceptor != null && Application.BillAcceptor.IsBusy)
                {
                    return false;
                }

                DateTime now = DateTime.Now;
                DateTime lastAcceptedMoneyTime = Application.AppDateTimes.LastAcceptedMoneyTime;

                // Example: money last accepted 45 s ago allows a refresh, while 10 s ago blocks
                // it, so each accepted bill or coin extends the page's life.
                return now.Subtract(lastAcceptedMoneyTime) > TimeSpan.FromSeconds(30);
            }
        }
        #endregion Методы
    }
}
