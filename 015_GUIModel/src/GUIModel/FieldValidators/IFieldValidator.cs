namespace GUIModel.FieldValidators
{
    /// <summary>
    /// Валидатор
    /// </summary>
    public interface IFieldValidator
    {
        /// <summary>
        /// Метод, проверяющий соответствие значения в поле критериям валидации
        /// </summary>
        bool Validate(string value);
        /// <summary>
        /// Текст ошибки
        /// </summary>
        string ErrorText { get; }
    }
}
