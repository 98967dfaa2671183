/*
 * Lays out the full receipt with one item per line and separators between the header, contact,
 * payment and closing blocks. It uses the base helpers, so every field gets the same bold
 * formatting and prints empty when missing. The fiscal variant is delegated unchanged to the base
 * GetFiscalText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Checks.Settings;
using Core.Helper;
using Helpers.Text;
using GUIModel.Helpers;
using GUIModel.Model.ProviderModel;

namespace Core.Checks.Payments
{
    internal class RegularPaymentReceiptFactory : BasePaymentReceiptFactory, IPaymentReceiptFactory
    {
        /// <summary>
        /// Settings must be non-null, because the base helpers read BoldFields whenever a field is
        /// present.
        /// </summary>
        public RegularPaymentReceiptFactory(ReceiptSettings settings)
        {
            Settings = settings;
        }

        #region Implementation of IPaymentReceiptFactory

        /// <summary>
        /// Resets ReceiptText and Fields first, because the base helpers append to whatever
        /// instance state an earlier call left behind.
        /// </summary>
        public virtual string GetReceiptText(Dictionary<ReceiptField, string> fields, Provider provider)
        {
            ReceiptText = string.Empty;
            Fields = fields;

            AddLine(string.Format("<center>*** {0} ***</center>", GetFieldValue(ReceiptField.BrandName)));
            AddLine(string.Format("{0}", GetFieldValue(ReceiptField.Performer)));
            AddLine(string.Format("ИНН: {0}", GetFieldValue(ReceiptField.PerformerITN)));
            AddSeparator();
            AddLine(string.Format("Адрес: {0}", GetFieldValue(ReceiptField.Address)));
            AddLine(string.Format("Служба поддержки: {0}", GetFieldValue(ReceiptField.Support)));
            AddSeparator();
            AddLine(string.Format("Номер транзакции: {0}", GetFieldValue(ReceiptField.Transaction)));
            AddLine(string.Format("Номер терминала: {0}", GetFieldValue(ReceiptField.Terminal)));
            // Date and Time are joined by a space, so when both are missing the line ends in blank
            // space after the label.
            AddLine(string.Format("Дата/время: {0} {1}", GetFieldValue(ReceiptField.Date), GetFieldValue(ReceiptField.Time)));
            AddLine(string.Format("Сумма платежа: {0}", GetFieldValue(ReceiptField.SumAll)));
            AddLine(string.Format("К зачислению: {0}", GetFieldValue(ReceiptField.Sum)));
            AddLine(string.Format("Комиссия системы: {0}", GetFieldValue(ReceiptField.Commission)));

            // This is the same provider ID list as in the base AddAdditionalData; for these IDs a
            // fixed line replaces the provider name.
            if (new[] {"4365g", "4365d", "4365b", "4365f", "1046", "4367"}.Contains(provider.ProviderId))
            {
                AddLine("Пополнение игрового аккаунта");
            }
            else
            {
                AddLine(string.Format("Поставщик услуг: {0}", GetFieldValue(ReceiptField.Provider)));
            }

            // Needs an Account entry in fields, since AddRequisites reads it without checking that
            // it is present.
            AddRequisites(provider);

            AddSeparator();
            AddLine("Сохраняйте квитанцию до зачисления средств на Ваш лицевой счет. Спасибо за пользование нашей системой.");
            AddSeparator();
            AddLine(string.Format("Подробная информация на {0}", GetFieldValue(ReceiptField.BrandSite)));

            // The extra text is read straight from the argument and is never bolded, unlike the
            // GetFieldValue lines above.
            if (fields.ContainsKey(ReceiptField.AdditionalTextCheck))
            {
                AddSeparator();
                AddLine(fields[ReceiptField.AdditionalTextCheck]);
            }
            return ReceiptText;
        }

        public virtual string GetFiscalReceiptText(Dictionary<ReceiptField, string> fields, Provider provider, bool truncated)
        {
            return GetFiscalText(fields, provider);
        }

        #endregion
    }
}
