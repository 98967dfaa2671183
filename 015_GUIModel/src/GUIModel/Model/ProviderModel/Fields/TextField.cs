/*
 * Free-text input field, required by default, with an optional displayed prefix, regular
 * expression and mask.
 */
using GUIModel.FieldValidators;

namespace GUIModel.Model.ProviderModel.Fields
{
    public class TextField : IField
    {
        public TextField()
        {
            IsRequare = true;
        }

        /// <summary>
        /// Unlike EnumField and SumField, the type is settable and gets no value here, so it stays
        /// at the enum's zero value until assigned.
        /// </summary>
        public FieldTypeEnum FieldType { get; set; }

        public string Name { get; set; }

        public string Key { get; set; }

        public bool IsRequare { get; set; }

        public string Header { get; set; }

        public string Footer { get; set; }

        public IFieldValidator Validator { get; set; }

        /// <summary>
        /// Префикс, который выводится в поле (например, 992 или +XX_XXX_XXX_XXXX
        /// </summary>
        public string Prefix { get; set; }

        public string RegularExpression { get; set; }

        public string Mask { get; set; }
    }
}
