/*
 * Amount field: the constructor presets its name, header and the key "sum", and leaves IsRequare
 * false.
 */
using System;
using GUIModel.FieldValidators;

namespace GUIModel.Model.ProviderModel.Fields
{
    /// <summary>
    /// Поле для ввода суммы
    /// </summary>
    public class SumField : IField
    {
        private FieldTypeEnum fieldType;

        public SumField()
        {
            fieldType = FieldTypeEnum.Sum;

            Name = "Сумма";
            Header = "Сумма платежа (необязательно)";
            Key = "sum";
        }

        /// <summary>
        /// Fixed to Sum. As in EnumField, any assignment throws InvalidOperationException, so the
        /// type can be read but never changed.
        /// </summary>
        public FieldTypeEnum FieldType { get { return fieldType; } set { throw new InvalidOperationException("Нельзя устанавливать это поле"); } }

        public bool IsRequare { get; set; }

        public string Name { get; set; }

        public string Key { get; set; }

        public string Header { get; set; }

        public string Footer { get; set; }

        public IFieldValidator Validator { get; set; }
    }
}
