namespace ui.Shared.PageInterfaces
{
    using GUIModel.Model;

    /// <summary>
    /// Ввод телефонного номера.
    /// </summary>
    public interface IEnterContactPhone : IPage
    {
        /// <summary>
        /// Свойство. Получает и задает номер.
        /// </summary>
        string Number { get; set; }
    }
}
