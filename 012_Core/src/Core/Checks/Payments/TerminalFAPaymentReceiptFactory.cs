using System.Collections.Generic;
using Core.Checks.Settings;
using GUIModel.Model.ProviderModel;

namespace Core.Checks.Payments
{
    /// <summary>
    /// Кассовый чек по 54-ФЗ (фискальный режим)
    /// </summary>
    internal class TerminalFAPaymentReceiptFactory : BasePaymentReceiptFactory, IPaymentReceiptFactory
    {
        public TerminalFAPaymentReceiptFactory(ReceiptSettings settings)
        {
            Settings = settings;
        }

        #region Implementation of IPaymentReceiptFactory

        public virtual string GetReceiptText(Dictionary<ReceiptField, string> fields, Provider provider)
        {
            ReceiptText = string.Empty;
            Fields = fields;

            AddLine(string.Format("<center>*** {0} ***</center>", GetFieldValue(ReceiptField.BrandName)));
            AddLine("<center>КАССОВЫЙ ЧЕК</center>");
            AddLine(string.Format("{0}", GetFieldValue(ReceiptField.Performer)));
            AddLine(string.Format("ИНН: {0}", GetFieldValue(ReceiptField.PerformerITN)));
            AddLine(string.Format("Адрес: {0}", GetFieldValue(ReceiptField.Address)));
            AddFieldLine("Место расчетов: {0}", ReceiptField.Place);
            AddFieldLine("Автомат: {0}", ReceiptField.Automat);
            AddSeparator();
            AddLine(string.Format("Дата/время: {0}", GetFieldValue(ReceiptField.DateTime)));
            AddLine(string.Format("Номер транзакции: {0}", GetFieldValue(ReceiptField.Transaction)));
            AddLine(string.Format("Номер терминала: {0}", GetFieldValue(ReceiptField.Terminal)));
            AddLine(string.Format("Поставщик услуг: {0}", GetFieldValue(ReceiptField.Provider)));
            AddRequisites(provider);
            AddLine(string.Format("К зачислению: {0}", GetFieldValue(ReceiptField.Sum)));
            AddFieldLine("Поставщик услуг: {0}", ReceiptField.Provider2);
            AddFieldLine("К зачислению: {0}", ReceiptField.Sum2);
            AddLine(string.Format("Агентское вознаграждение: {0}", GetFieldValue(ReceiptField.Commission)));
            AddLine(string.Format("<b>ИТОГ: {0}</b>", GetFieldValue(ReceiptField.SumAll)));
            AddFieldLine("Наличными: {0}", ReceiptField.SumCash);
            AddFieldLine("Безналичными: {0}", ReceiptField.SumCashless);
            AddSeparator();
            AddFieldLine("СНО: {0}", ReceiptField.TaxSystem);
            AddFieldLine("Признак агента: {0}", ReceiptField.Agent);
            AddFieldLine("РН ККТ: {0}", ReceiptField.RegistrationNumber);
            AddFieldLine("ФН: {0}", ReceiptField.FiscalStorage);
            AddFieldLine("Смена: {0}", ReceiptField.SessionNumber);
            AddFieldLine("Чек: {0}", ReceiptField.CheckNumber);
            AddFieldLine("ФД: {0}", ReceiptField.FiscalDocument);
            AddFieldLine("ФП: {0}", ReceiptField.FiscalSign);
            AddSeparator();
            AddLine(string.Format("Служба поддержки: {0}", GetFieldValue(ReceiptField.Support)));
            AddLine(string.Format("Подробная информация на {0}", GetFieldValue(ReceiptField.BrandSite)));

            if (fields.ContainsKey(ReceiptField.AdditionalTextCheck))
            {
                AddSeparator();
                AddLine(fields[ReceiptField.AdditionalTextCheck]);
            }
            return ReceiptText;
        }

        public virtual string GetFiscalReceiptText(Dictionary<ReceiptField, string> fields, Provider provider, bool truncated)
        {
            return truncated ? GetFiscalText(fields, provider) : GetReceiptText(fields, provider);
        }

        #endregion

        private void AddFieldLine(string format, ReceiptField field)
        {
            if (Fields.ContainsKey(field))
            {
                AddLine(string.Format(format, GetFieldValue(field)));
            }
        }
    }
}
