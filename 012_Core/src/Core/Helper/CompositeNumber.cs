/*
 * Turns a raw account string into display values keyed by field name. The provider's field list
 * decides which parameters are taken from the string and how each is formatted. Text fields are
 * masked and then prefixed; enum fields are mapped through their value table. Construction throws
 * when no field yields a value.
 */
using System;
using System.Collections.Generic;

namespace Core.Helper
{ 
    public class CompositeNumber
    {
        public CompositeNumber(string accountNumber, GUIModel.Model.ProviderModel.Provider provider)
        {
            // Values are added by field name, and Dictionary.Add throws on a duplicate key, so two
            // provider fields with the same Name make construction fail.
            Fields = new Dictionary<string, string>();

            var parser = new Helpers.Parsers.StringParser(accountNumber);
            foreach (GUIModel.Model.ProviderModel.Fields.IField field in provider.Fields)
            {
                // Values are looked up in the string by field.Key but stored under field.Name.
                var value = parser.GetParamValue(field.Key);
                if (!String.IsNullOrEmpty(value))
                {
                    if (field is GUIModel.Model.ProviderModel.Fields.TextField)
                    {
                        var textField = field as GUIModel.Model.ProviderModel.Fields.TextField;

                        // Здесь маска выбирается на основе типа поля.
                        var autoMask = field.FieldType == GUIModel.Model.ProviderModel.Fields.FieldTypeEnum.MobilePhone
                            ? "+7 (XXX) XXX-XX-XX"
                            : textField.Mask;
                        
                        if (!string.IsNullOrEmpty(autoMask))
                            value = Helpers.Text.MaskFormatter.ToMask(value, autoMask);

                        // The prefix is added after masking, so the mask never applies to it.
                        value = textField.Prefix + value;
                        
                        Fields.Add(field.Name, value);
                    }
                    if (field is GUIModel.Model.ProviderModel.Fields.EnumField)
                    {
                        GUIModel.Model.ProviderModel.Fields.EnumField enumField = field as GUIModel.Model.ProviderModel.Fields.EnumField;
                        // A value with no entry in Values is dropped without an error. When it is
                        // found, the mapped text is stored, not the raw key.
                        if (enumField.Values.ContainsKey(value))
                        {
                            Fields.Add(field.Name, enumField.Values[value]);
                        }
                    }
                }
            }
            
            // For example, if no field key appears in the account string, or only enum values
            // without a mapping do, Fields stays empty and an ArgumentException follows.
            if (Fields.Count == 0)
            {
                throw new ArgumentException("Заведомо неверные реквизиты или провайдер.");
            }
        }

        /// <summary>
        /// Именованный список полей реквизита
        /// </summary>
        public Dictionary<string, string> Fields { get; private set; }
    }
}
