/*
 * Input field whose value is picked from Values, where keys are the allowed values and values
 * their descriptions. It is required by default.
 */
using System.Collections.Generic;
using GUIModel.FieldValidators;

namespace GUIModel.Model.ProviderModel.Fields
{
    /// <summary>
    /// Список значений
    /// </summary>
    public class EnumField : IField
    {
        private FieldTypeEnum fieldType;

        public EnumField()
        {
            IsRequare = true;
            fieldType = FieldTypeEnum.Enum;
        }

        /// <summary>
        /// The type is fixed to Enum in the constructor, and any assignment to FieldType throws
        /// InvalidOperationException.
        /// </summary>
        public FieldTypeEnum FieldType { get { return fieldType; } set { throw new System.InvalidOperationException("Нельзя устанавливать это поле"); } }

        public bool IsRequare { get; set; }

        public string Name { get; set; }

        public string Key { get; set; }

        public string Header { get; set; }

        public string Footer { get; set; }

        public IFieldValidator Validator { get; set; }

        /// <summary>
        /// Допустимые значения и их описание
        /// </summary>
        public Dictionary<string, string> Values { get; set; }
    }
}
