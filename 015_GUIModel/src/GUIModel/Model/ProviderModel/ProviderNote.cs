namespace GUIModel.Model.ProviderModel
{
    /// <summary>
    /// Информация, которая относится к конкретному провайдеру
    /// Её нужно отображать в интерфейсе во время ввода данных
    /// </summary>
    public class ProviderNote
    {
        public NoteType NoteType { get; set; }

        public string NoteText { get; set; }
    }

    public enum NoteType
    {
        /// <summary>
        /// Ограничения и примечания
        /// </summary>
        LimitsAndNotes,
        /// <summary>
        /// О комиссии
        /// </summary>
        CommissionInformation,
        /// <summary>
        /// Лицевой счет
        /// </summary>
        NumberOfAccount,
        /// <summary>
        /// Номер телефона
        /// </summary>
        PhoneNumber
    }
}
