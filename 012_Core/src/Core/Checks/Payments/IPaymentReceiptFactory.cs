/*
 * Contract for building receipt text from field values and a provider; the fiscal variant also
 * takes a flag for truncated output.
 */
using System.Collections.Generic;
using Core.Checks.Settings;
using GUIModel.Model.ProviderModel;

namespace Core.Checks.Payments {
    interface IPaymentReceiptFactory {
        string GetReceiptText(Dictionary<ReceiptField, string> fields, Provider provider);

        string GetFiscalReceiptText(Dictionary<ReceiptField, string> fields, Provider provider, bool truncated);
    }
}
