/*
 * Builds payment receipt text as HTML-like markup by appending lines to the shared ReceiptText
 * string. Values come from a per-receipt field dictionary, and those listed in Settings.BoldFields
 * are wrapped in bold tags. Derived factories set Settings once, then for each receipt reset
 * ReceiptText and assign Fields before calling the Add helpers, because every helper reads Fields
 * and appends to whatever text is already there. GetFiscalText does that reset itself and emits a
 * plain, unbolded variant. Since Fields and ReceiptText live on the instance, building two
 * receipts at once on one factory would mix their text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Checks.Settings;
using Core.Helper;
using Helpers.Text;
using GUIModel.Helpers;
using GUIModel.Model.ProviderModel;
using GUIModel.Model.ProviderModel.Fields;

namespace Core.Checks.Payments
{
    internal abstract class BasePaymentReceiptFactory
    {
        /// <summary>
        /// Read for BoldFields whenever a requested field is present, without a null check, so it
        /// must be set before formatted output is built.
        /// </summary>
        protected ReceiptSettings Settings { get; set; }

        protected Dictionary<ReceiptField, string> Fields { get; set; }

        /// <summary>
        /// Each AddLine appends here, so it must be emptied before a new receipt or the previous
        /// receipt's text stays in front.
        /// </summary>
        protected string ReceiptText { get; set; }

        /// <summary>
        /// Returns an empty string when Fields is null or the field is absent, so a missing value
        /// leaves its label with nothing after it. For example, with Sum mapped to "100" and Sum in
        /// BoldFields, the result is "&lt;b&gt;100&lt;/b&gt;".
        /// </summary>
        protected virtual string GetFieldValue(ReceiptField field)
        {
            if (Fields != null && Fields.ContainsKey(field))
            {
                string val = Fields[field];
                if (Settings.BoldFields.Contains(field))
                    val = "<b>" + val + "</b>";

                return val;
            }

            return string.Empty;
        }

        protected string GetFieldValueWithoutFormatting(ReceiptField field)
        {
            if (Fields != null && Fields.ContainsKey(field))
            {
                return Fields[field];
            }

            return string.Empty;
        }

        protected void AddLine(string line)
        {
            ReceiptText += line + Environment.NewLine;
        }

        protected void AddSeparator()
        {
            AddLine("<hr />");
        }

        /// <summary>
        /// Only the provider with ID "1" gets this extra fixed line.
        /// </summary>
        protected void AddProviderRequiredText(Provider provider)
        {
            if (provider.ProviderId == "1")
            {
                AddLine("Платеж принят без акцептования МТС");
            }
        }

        /// <summary>
        /// Requires an Account entry in Fields, because it is read with the indexer, which throws
        /// KeyNotFoundException when the key is absent.
        /// </summary>
        protected void AddRequisites(Provider provider)
        {
            // With one provider field the account prints as a single line, reformatted by
            // CellularMaskFormatter only when that field is a mobile phone.
            if (provider.Fields.Count == 1)
            {
                string val =
                    provider.Fields[0].FieldType == FieldTypeEnum.MobilePhone
                        ? CellularMaskFormatter.FormatPhone(Fields[ReceiptField.Account])
                        : Fields[ReceiptField.Account];
                AddLine(string.Format("Номер телефона/счета: {0}", Settings.BoldFields.Contains(ReceiptField.Account) ? string.Format("<b>{0}</b>", val) : val));
            }
            else
            {
                // Otherwise prefixes are stripped when ProviderHelper reports any, and each entry
                // of CompositeNumber's Fields becomes its own "key: value" line, bolded according
                // to the Account setting.
                string account = Fields[ReceiptField.Account];
                if (ProviderHelper.HasPrefix(provider))
                {
                    account = ProviderHelper.ClearPrefixes(provider, account);
                }

                var compositeNumber = new CompositeNumber(account, provider);
                var parts = compositeNumber.Fields;
                foreach (string key in parts.Keys)
                {
                    AddLine(string.Format("{0}: {1}", key,
                                          Settings.BoldFields.Contains(ReceiptField.Account)
                                              ? string.Format("<b>{0}</b>", parts[key])
                                              : parts[key]));
                }
            }
            AddProviderRequiredText(provider);
        }

        /// <summary>
        /// Same layout as AddRequisites without bold tags, with the same Account requirement.
        /// </summary>
        protected void AddRequisitesWithoutFormatting(Provider provider)
        {
            if (provider.Fields.Count == 1)
            {
                string val =
                    provider.Fields[0].FieldType == FieldTypeEnum.MobilePhone
                        ? CellularMaskFormatter.FormatPhone(Fields[ReceiptField.Account])
                        : Fields[ReceiptField.Account];
                AddLine(string.Format("Номер телефона/счета: {0}", val));
            }
            else
            {
                String account = Fields[ReceiptField.Account];
                if (ProviderHelper.HasPrefix(provider))
                {
                    account = ProviderHelper.ClearPrefixes(provider, account);
                }

                var compositeNumber = new CompositeNumber(account, provider);
                var parts = compositeNumber.Fields;
                foreach (String key in parts.Keys)
                {
                    AddLine(string.Format("{0}: {1}", key, parts[key]));
                }
            }
            AddProviderRequiredText(provider);
        }

        /// <summary>
        /// Needs no Settings, since neither this method nor anything it calls consults BoldFields.
        /// </summary>
        protected string GetFiscalText(Dictionary<ReceiptField, string> fields, Provider provider)
        {
            ReceiptText = string.Empty;
            Fields = fields;

            AddAdditionalData(provider);

            if (fields.ContainsKey(ReceiptField.AdditionalTextCheck))
            {
                AddSeparator();
                AddLine(fields[ReceiptField.AdditionalTextCheck]);
            }

            return ReceiptText;
        }

        protected void AddAdditionalData(Provider provider)
        {
            AddLine(string.Format("Номер транзакции: {0}", GetFieldValueWithoutFormatting(ReceiptField.Transaction)));
            AddLine(string.Format("Номер терминала: {0}", GetFieldValueWithoutFormatting(ReceiptField.Terminal)));

            // For these provider IDs a fixed line replaces the provider name; the same list also
            // appears in both derived GetReceiptText methods.
            if (new[] {"4365g", "4365d", "4365b", "4365f", "1046", "4367"}.Contains(provider.ProviderId))
            {
                AddLine("Пополнение игрового аккаунта");
            }
            else
            {
                AddLine(string.Format("Поставщик услуг: {0}",
                    GetFieldValueWithoutFormatting(ReceiptField.Provider)));
            }

            AddRequisitesWithoutFormatting(provider);
            // AddLine appends its own line break, so passing a line break leaves blank space
            // before the support line.
            AddLine(Environment.NewLine);
            AddLine(string.Format("Служба поддержки: {0}", GetFieldValueWithoutFormatting(ReceiptField.Support)));
            AddLine("Сохраняйте квитанцию до зачисления средств на Ваш лицевой счет. Спасибо за пользование нашей системой.");
            AddLine(string.Format("Подробная информация на {0}", GetFieldValueWithoutFormatting(ReceiptField.BrandSite)));
        }
    }
}
