using System.Windows;
using System.Windows.Controls;
using GUIModel.Logic;

using ui.Shared.PageInterfaces;
using ZenneTro.UI.Base.Abstractions;
using ui.Shared.Structs;

namespace ZenneTro.UI.Base.Implementations
{
    /// <summary>
    /// Реализация базовой страницы со сделанными платежами (успешными и не очень)
    /// </summary>
    internal abstract class BasePaymentsPage<T> : BasePageType<T>
        where T : Page, IPaymentsPage, new()
    {
        /// <summary>
        /// Создание базовой страницы страницы успешных платежей
        /// </summary>
        protected BasePaymentsPage(App app)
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
            Page.OnSelectTemplate += Page_OnSelectTemplate;
        }

        /// <summary>
        /// Все необходимые данные получены
        /// </summary>
        public override void DownloadComplete()
        {
            // Templates are looked up by the requisites already stored in the prepayment.
            var templates = Core.Finances.Payments.PaymentBaseWrapper.GetTemplates(Application.Prepayment.Requisites);
            Page.SetTemplates(templates);
        }

        /// <summary>
        /// Вызывается перед тем как переключить страницу
        /// </summary>
        public override void BeforeNavigateOnNextPage()
        {
        }
        #endregion Методы
        protected virtual void Page_OnSelectTemplate(GUIModel.Model.PaymentTemplate obj)
        {
            // This call clears the prepayment, so the template requisites must be stored after it,
            // not before.
            Page_onUIElementClick(obj.Provider);
            if (GUIModel.Helpers.ProviderHelper.HasPrefix(obj.Provider.Provider))
            {
                // Prefixes are stripped from the template object itself for providers that have
                // them, before the requisites are copied.
                obj.Requisites = GUIModel.Helpers.ProviderHelper.ClearPrefixes(obj.Provider.Provider, obj.Requisites);
            }
            Application.Prepayment.Requisites = obj.Requisites;
        }
    }
}
