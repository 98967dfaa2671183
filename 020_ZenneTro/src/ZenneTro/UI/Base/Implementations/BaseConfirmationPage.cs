/*
 * Confirmation page base that shows the chosen provider and the entered requisites taken from
 * Application.Prepayment, and plays a sound when sounds are on.
 */
using Helpers;
using Helpers.Tracing;

using Core.Checks;
using Core.Finances.Commissions;
using Core.Settings.Common.Lists;

using GUIModel.Logic;
using GUIModel.Model.ProviderModel;

using ui.Shared.PageInterfaces;
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Helpers;

using System.Windows;
using System.Windows.Controls;
using Core.Settings;
using ui.Shared.Structs;

namespace ZenneTro.UI.Base.Implementations
{
    /// <summary>
    /// Реализация базовой страницы с отображением данных, вводимых плательщиком
    /// </summary>
    internal abstract class BaseConfirmationPage<T> : BasePageType<T> where T : Page, IConfirmationPage, new()
    {
        /// <summary>
        /// Создание базовой страницы с отображением данных, вводимых плательщиком
        /// </summary>
        protected BaseConfirmationPage(App app)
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
            // Attaches the common page handlers from BasePageType before the provider data is
            // drawn.
            base.Inicialize();
            // With no provider, only a trace is written, and the page shows no provider or
            // requisites.
            if (Application.Prepayment.Provider != null)
            {
                Page.SetProvider(Application.Prepayment.Provider);
                UIHelper.DrawRequisites(Application.Prepayment.Provider.Provider, Page, Application.Prepayment.Requisites);
            }
            else
            {
                Logs.Trace($"BaseConfirmationPage<T>. Provider is null");
            }
            // The sound plays whether or not a provider was found.
            if (Application.SoundsIsOn)
            {
                Player.PlaySound("Confirmation.wav");
            }
        }
        #endregion Методы
    }
}
