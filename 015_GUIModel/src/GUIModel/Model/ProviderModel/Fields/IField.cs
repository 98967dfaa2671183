using GUIModel.FieldValidators;

namespace GUIModel.Model.ProviderModel.Fields
{
    /// <summary>
    /// Поля для ввода реквизитов
    /// </summary>
    public interface IField
    {
        /// <summary>
        /// Тип поля
        /// </summary>
        FieldTypeEnum FieldType { get; set; }
        /// <summary>
        /// Обязательность неободимости реквизита
        /// </summary>
        bool IsRequare { get; set; }
        /// <summary>
        /// Наименование (отображается пользователю на форме)
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Ключ (который будет передоваться на сервер)
        /// </summary>
        string Key { get; set; }
        /// <summary>
        /// Информация перед полем
        /// </summary>
        string Header { get; set; }
        /// <summary>
        /// Информация после поля
        /// </summary>
        string Footer { get; set; }
        /// <summary>
        /// Валидатор
        /// </summary>
        IFieldValidator Validator { get; set; }
    }
}
