namespace GUIModel.Model.ProviderModel
{
    /// <summary>
    /// Информация, которая относится к конкретному провайдеру
    /// Её нужно отображать в интерфейсе во время ввода данных
    /// </summary>
    public class ProviderNote
    {
        /// <summary>
        /// Pairs a note kind with its text.
        /// </summary>
        public NoteType NoteType { get; set; }

        public string NoteText { get; set; }
    }
}
