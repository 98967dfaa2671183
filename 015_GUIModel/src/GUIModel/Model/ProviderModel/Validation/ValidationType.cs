namespace GUIModel.Model.ProviderModel.Validation
{
    /// <summary>
    /// Тип валидации
    /// </summary>
    public enum ValidationType
    {
        /// <summary>
        /// On-line
        /// </summary>
        Online,
        /// <summary>
        /// Off-line
        /// </summary>
        Offline
    }
}
