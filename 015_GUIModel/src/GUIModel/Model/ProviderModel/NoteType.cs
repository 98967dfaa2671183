namespace GUIModel.Model.ProviderModel
{
    /// <summary>
    /// Тип сообщения
    /// </summary>
    public enum NoteType
    {
        /// <summary>
        /// Regular is 0 and therefore the default value.
        /// </summary>
        Regular,
        Warning
    }
}
