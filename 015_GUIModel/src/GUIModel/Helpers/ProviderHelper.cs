/*
 * Answers questions about a Provider's field list and rewrites requisite strings written as
 * key=value; pairs. A provider with exactly one field is treated as a bare number: its requisites
 * are the raw value with no key. Inject, AddPrefixes and ClearPrefixes handle that case apart from
 * the multi-field case, where StringParser reads each field's value by key and the string is
 * rebuilt in the order of Fields. Only TextField fields carry a prefix, and other field kinds pass
 * through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GUIModel.Model.ProviderModel;
using GUIModel.Model.ProviderModel.Fields;
using Helpers.Parsers;
using Helpers.Text;

namespace GUIModel.Helpers
{
    public static class ProviderHelper
    {
        /// <summary>
        /// Проверка, является ли поставщик поставщиком номера без доп. полей
        /// </summary>
        public static bool IsSimpleNumber(Provider provider)
        {
            // Exactly one field, of any type, counts as a simple number.
            return provider.Fields.Count == 1;
        }

        /// <summary>
        /// Проверка, есть ли в поставщике инжекции
        /// </summary>
        public static bool HasInjections(Provider provider)
        {
            // A null injection map and an empty one both count as no injections.
            return provider.Injections != null && provider.Injections.Count > 0;
        }

        /// <summary>
        /// Метод, возвращяющий реквизиты с добавленными инжекциями
        /// </summary>
        public static string Inject(Provider provider, string requisites)
        {
            string resultRequisites = requisites;
            // A single-field value arrives without a key, so it is wrapped as Key=value; before
            // injections are appended. Multi-field requisites are appended to as they are.
            if (provider.Fields.Count == 1)
            {
                resultRequisites = String.Format("{0}={1};", provider.Fields[0].Key, requisites);
            }
            // This loop throws if Injections is null, which is the case HasInjections tests for.
            // Example: one field with Key "acc", requisites "123" and injection x=1 give
            // "acc=123;x=1;".
            foreach (string key in provider.Injections.Keys)
            {
                resultRequisites += String.Format("{0}={1};", key, provider.Injections[key]);
            }
            return resultRequisites;
        }

        /// <summary>
        /// Проверка, есть ли у провайдера префиксы реквизи
        /// </summary>
        public static bool HasPrefix(Provider provider)
        {
            foreach (IField field in provider.Fields)
            {
                TextField textField = field as TextField;
                if (textField != null && !String.IsNullOrEmpty(textField.Prefix))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Добавить префиксы
        /// </summary>
        public static string AddPrefixes(Provider provider, string requisites)
        {
            string resultRequisites = requisites;
            // For one field the prefix is put straight in front of the raw value, so prefix "7"
            // and value "123" give "7123".
            if (provider.Fields.Count == 1)
            {
                TextField textField = provider.Fields[0] as TextField;
                if (textField != null && !String.IsNullOrEmpty(textField.Prefix))
                {
                    resultRequisites = textField.Prefix + resultRequisites;
                }
            }
            else
            {
                // The string is rebuilt from Fields. Keys in requisites that match no field are
                // dropped, and so are fields whose value is absent or empty.
                resultRequisites = String.Empty;
                StringParser stringParser = new StringParser(requisites);
                foreach (IField field in provider.Fields)
                {
                    string value = stringParser.GetParamValue(field.Key);
                    if (!String.IsNullOrEmpty(value))
                    {
                        string prefix = String.Empty;
                        TextField textField = field as TextField;
                        if (textField != null && !String.IsNullOrEmpty(textField.Prefix))
                        {
                            prefix = textField.Prefix;
                        }
                        // Example: field num with prefix "A" and value "5" adds "num=A5;". The
                        // prefix is added even when the value already starts with it.
                        resultRequisites += String.Format("{0}={1}{2};", field.Key, prefix, value);
                    }
                }
            }
            return resultRequisites;
        }

        /// <summary>
        /// Очистить префиксы
        /// </summary>
        public static string ClearPrefixes(Provider provider, string requisites)
        {
            string resultRequisites = requisites;
            if (provider.Fields.Count == 1)
            {
                TextField textField = provider.Fields[0] as TextField;
                if (textField != null && !String.IsNullOrEmpty(textField.Prefix))
                {
                    // The prefix is removed only when it is present, so a value without it comes
                    // back unchanged.
                    if (requisites.StartsWith(textField.Prefix))
                    {
                        resultRequisites = requisites.Remove(0, textField.Prefix.Length);
                    }
                }
            }
            else
            {
                // Rebuilt the same way as in AddPrefixes, so unknown keys and empty values are
                // dropped here too.
                resultRequisites = String.Empty;
                StringParser stringParser = new StringParser(requisites);
                foreach (var field in provider.Fields)
                {
                    string value = stringParser.GetParamValue(field.Key);
                    if (!String.IsNullOrEmpty(value))
                    {
                        TextField textField = field as TextField;
                        if (textField != null &&
                            !String.IsNullOrEmpty(textField.Prefix))
                        {
                            // For "num=A5;" with prefix "A" this gives "num=5;".
                            if (value.StartsWith(textField.Prefix))
                            {
                                value = value.Remove(0, textField.Prefix.Length);
                            }
                        }
                        resultRequisites += String.Format("{0}={1};", field.Key, value);
                    }
                }
            }
            return resultRequisites;
        }

        /// <summary>
        /// Метод, возвращающий имя саунда
        /// </summary>
        public static string GetSoundName(Provider provider)
        {
            // Only single-field providers get a sound, and all other cases return an empty string.
            if (IsSimpleNumber(provider))
            {
                if (provider.Fields[0].FieldType == FieldTypeEnum.MobilePhone)
                {
                    return "EnterPhone.wav";
                }
                else if (provider.Fields[0].FieldType == FieldTypeEnum.Regular)
                {
                    TextField textField = provider.Fields[0] as TextField;
                    // A regular field yields a sound only when RegexHelper judges its regular
                    // expression to allow digits alone.
                    if (RegexHelper.IsOnlyDigits(textField.RegularExpression))
                    {
                        return "EnterNumber.wav";
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Метод, возвращающий результат, содержит ли поставщик ввод мобильного телефона
        /// </summary>
        public static bool ContainsContactPhone(Provider provider)
        {
            // More than one field is required, so a lone mobile-phone field, which IsCellular
            // covers, is not counted as a contact phone.
            if (provider.Fields != null && provider.Fields.Count > 1)
            {
                return provider.Fields.Count(x => x.FieldType == FieldTypeEnum.MobilePhone) > 0;
            }
            return false;
        }

        /// <summary>
        /// Метод, возвращающий результат, является ли операция оплатой мобильного телефона
        /// </summary>
        public static bool IsCellular(Provider provider)
        {
            return provider.Fields.Count == 1 && provider.Fields[0].FieldType == FieldTypeEnum.MobilePhone;
        }

        /// <summary>
        /// Метод, возвращающий результат, есть ли поле для ввода суммы
        /// </summary>
        public static bool HasPaymentsSum(Provider provider)
        {
            return provider.Fields.Count(x => x.FieldType == Model.ProviderModel.Fields.FieldTypeEnum.Sum) > 0;
        }
    }
}
