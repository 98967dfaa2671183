namespace ui.Shared.PageInterfaces
{
    using System;
    using System.Collections.Generic;

    using GUIModel.Model;

    /// <summary>
    /// История платежей.
    /// </summary>
    public interface IPaymentsPage : IPage
    {
        /// <summary>
        /// Задать шаблоны.
        /// </summary>
        /// <param name="templates">
        /// Шаблоны.
        /// </param>
        void SetTemplates(List<PaymentTemplate> templates);

        /// <summary>
        /// Событие. Происходит при нажатии на кнопку шаблон.
        /// </summary>
        event Action<PaymentTemplate> OnSelectTemplate;
    }
}
