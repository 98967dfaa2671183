namespace ui.Shared.PageInterfaces
{
    using GUIModel.Model;

    /// <summary>
    /// Ввод e-mail.
    /// </summary>
    public interface IEMailPage : IPage
    {
        /// <summary>
        /// Свойство. Получает и задает email.
        /// </summary>
        string Mail { get; set; }
    }
}
