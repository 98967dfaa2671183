using System;

namespace GUIModel.Model.ProviderModel.Fields
{
    /// <summary>
    /// Тип поля
    /// </summary>
    public enum FieldTypeEnum
    {
        /// <summary>
        /// Перечисление
        /// </summary>
        Enum,
        /// <summary>
        /// Мобильный телефон
        /// </summary>
        MobilePhone,
        /// <summary>
        /// Регулярное поле
        /// </summary>
        Regular,
        /// <summary>
        /// Сумма
        /// </summary>
        Sum
    }
}
