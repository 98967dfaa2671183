namespace ui.Shared.PageInterfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Информационная страница.
    /// </summary>
    public interface IInformationPage : IPage
    {
        /// <summary>
        /// Задает линии информации.
        /// </summary>
        /// <param name="lines">
        /// Список описание линий, где ключ - это заголовок, а значение - текст.
        /// </param>
        void SetData(Dictionary<string, string> lines);
    }
}
