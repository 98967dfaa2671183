namespace GUIModel.Model.ProviderModel.Validation
{
    /// <summary>
    /// Тип результата валидации
    /// </summary>
    public enum ValidationResultType
    {
        /// <summary>
        /// Успешно
        /// </summary>
        Success,
        /// <summary>
        /// Ошибка
        /// </summary>
        Error,
        /// <summary>
        /// Не известно
        /// </summary>
        Unknown
    }
}
