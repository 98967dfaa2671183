/*
 * Builds signed Payment objects from a PrepayInfo, either one payment or a main payment plus a
 * change payment. CreatePayment asks IsFewPayments whether the requisites hold a parsable sum
 * below the paid amount and the provider has a mobile phone field. If so, GetFewPayments uses
 * GetSum and GetPhone to split the money: the entered sum goes to the provider, and the rest goes
 * as a top-up to the phone's cellular provider. Otherwise GetOnePayment copies the data as is. In
 * both paths the provider's prefix and injection rules rewrite the account before PaymentSigner
 * signs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Cellular.Helpers;
using Core.Finances.Payments.Model;
using GUIModel.Helpers;
using GUIModel.Model.ProviderModel.Fields;
using Helpers.Converters;
using Helpers.Parsers;

namespace Core.Finances.Payments
{
    /// <summary>
    /// Класс создающий объект платежа
    /// </summary>
    public static class PaymentCreator
    {
        /// <summary>
        /// Создать тестовый платеж
        /// </summary>
        public static Payment CreateTestPayment()
        {
            // Fixed values stamped with the current time, built directly without going through
            // PaymentSigner.
            return new Payment
            {
                Account = "9101234567",
                Amount = 92,
                AmountAll = 100,
                PaymentDate = DateTime.Now,
                ProviderId = "1",
                TransactionId = 1245,
            };
        }

        /// <summary>
        /// Создание платежа, побочная функция создает один или два платежа
        /// </summary>
        public static List<Payment> CreatePayment(PrepayInfo data, long transactionId, string comment)
        {
            List<Payment> payments = new List<Payment>();
            // A split needs a valid sum below the paid amount and a phone field; otherwise the
            // whole amount stays in one payment.
            if (IsFewPayments(data))
            {
                payments.AddRange(GetFewPayments(data, transactionId, comment));
            }
            else
            {
                payments.Add(GetOnePayment(data, transactionId, comment));
            }
            return payments;
        }

        /// <summary>
        /// Создание обычного платежа
        /// </summary>
        private static Payment GetOnePayment(PrepayInfo data, long transactionId, string comment)
        {
            // Amount and AmountAll are copied unchanged, so any commission is whatever the two
            // values differ by.
            var payment = new Payment
            {
                Account = data.Requisites,
                Amount = data.Amount,
                AmountAll = (decimal)data.AmountAll,
                Comment = comment,
                ExtData = data.ExtData,
                PaymentDate = DateTime.Now,
                ProviderId = data.Provider.Provider.ProviderId,
                TransactionId = transactionId
            };
            //информация о поставщике содержит символ добавления префикса (@)
            if (ProviderHelper.HasPrefix(data.Provider.Provider))
            {
                // The prefix is added before injections run, so injections work on the already
                // prefixed account.
                payment.Account = ProviderHelper.AddPrefixes(data.Provider.Provider, payment.Account);
            }
            //информация о поставщике содержит символы инъекций
            if (ProviderHelper.HasInjections(data.Provider.Provider))
            {
                payment.Account = ProviderHelper.Inject(data.Provider.Provider, payment.Account);
            }
            // Signing comes after every field is final, because PaymentBaseWrapper compares stored
            // signatures with recomputed ones and deletes rows that differ.
            payment.Signature = PaymentSigner.GetSignature(payment);
            return payment;
        }

        /// <summary>
        /// Создание двух платежей
        /// </summary>
        private static List<Payment> GetFewPayments(PrepayInfo data, long transactionId, string comment)
        {
            var payments = new List<Payment>();
            decimal amount, amountAll;
            // Example: Amount 150, AmountAll 160, entered sum 100 gives change 150 - 100 = 50 and
            // main AmountAll 160 - 50 = 110. So the main payment is 100 of 110, and the change
            // payment is 50 of 50.
            decimal sum = GetSum(data);
            amount = data.Amount - sum;
            amountAll = (decimal)data.AmountAll - amount;
            string phone = GetPhone(data);
            // The phone is reduced to 10 digits, and that form both selects the cellular provider
            // and becomes the change payment's account.
            string formatedPhone = PhoneFormatter.FormatPhone(phone, NumberFormatEnum.Digit10);
            string providerId = CellularHelper.GetProviderId(formatedPhone);
            var mainPayment = new Payment
            {
                Account = data.Requisites,
                Amount = sum,
                AmountAll = amountAll,
                Comment = comment,
                ExtData = data.ExtData,
                PaymentDate = DateTime.Now,
                ProviderId = data.Provider.Provider.ProviderId,
                TransactionId = transactionId
            };
            //информация о поставщике содержит символ добавления префикса (@)
            if (ProviderHelper.HasPrefix(data.Provider.Provider))
            {
                mainPayment.Account = ProviderHelper.AddPrefixes(data.Provider.Provider, mainPayment.Account);
            }
            //информация о поставщике содержит символы инъекций
            if (ProviderHelper.HasInjections(data.Provider.Provider))
            {
                mainPayment.Account = ProviderHelper.Inject(data.Provider.Provider, mainPayment.Account);
            }
            mainPayment.Signature = PaymentSigner.GetSignature(mainPayment);
            // The change payment carries no commission, and its transaction id is the caller's id
            // plus one, so the caller must not reuse that next id.
            var othePayment = new Payment
            {
                Account = formatedPhone,
                Amount = amount,
                AmountAll = amount,
                Comment = string.Format("Сдача с транзакции {0}", transactionId),
                ExtData = string.Empty,
                PaymentDate = DateTime.Now,
                ProviderId = providerId,
                TransactionId = transactionId + 1
            };
            othePayment.Signature = PaymentSigner.GetSignature(othePayment);
            payments.Add(mainPayment);
            payments.Add(othePayment);
            return payments;
        }

        /// <summary>
        /// Проверка необходимости совершения двух платежей
        /// </summary>
        private static bool IsFewPayments(PrepayInfo data)
        {
            // A split is considered when the provider is flagged for it or the raw requisites
            // carry a sum= parameter.
            if (ProviderHelper.HasPaymentsSum(data.Provider.Provider) || data.Requisites.Contains("sum="))
            {
                StringParser semicolon = new StringParser(data.Requisites);
                // A provider without a Sum field falls back to a default SumField's key.
                var sumfield = data.Provider.Provider.Fields.FirstOrDefault(x => x.FieldType == FieldTypeEnum.Sum) ?? new SumField();
                string providerSum = semicolon.GetParamValue(sumfield.Key);
                if (!string.IsNullOrEmpty(providerSum) && DecimalParser.IsDecimalValue(providerSum))
                {
                    decimal sum = DecimalParser.Parse(providerSum);
                    // A sum equal to or above the paid amount leaves nothing to return as change.
                    if (data.Amount > sum)
                    {
                        if (data.Provider.Provider.Fields.Count(x => x.FieldType == FieldTypeEnum.MobilePhone) != 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Получение введенной суммы
        /// </summary>
        private static decimal GetSum(PrepayInfo data)
        {
            StringParser semicolon = new StringParser(data.Requisites);
            var sumfield = data.Provider.Provider.Fields.FirstOrDefault(x => x.FieldType == FieldTypeEnum.Sum) ?? new SumField();
            // Parses the same value IsFewPayments already checked, so this is only safe after that
            // check returned true.
            return DecimalParser.Parse(semicolon.GetParamValue(sumfield.Key));
        }

        /// <summary>
        /// Получения введенного телефона
        /// </summary>
        private static string GetPhone(PrepayInfo data)
        {
            StringParser semicolon = new StringParser(data.Requisites);
            // FirstOrDefault can give null, but IsFewPayments only returns true when a MobilePhone
            // field exists, which keeps field.Key from failing.
            var field = data.Provider.Provider.Fields.FirstOrDefault(x => x.FieldType == FieldTypeEnum.MobilePhone);
            return semicolon.GetParamValue(field.Key);
        }
    }
}
