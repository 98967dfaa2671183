namespace GUIModel.Model
{
    /// <summary>
    /// Информация, отображаемая в ГИ для конкретного пункта
    /// </summary>
    public class UIElementInfo
    {
        /// <summary>
        /// Заголовок
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Название картинки, отображаемой в каталоге, для элемента меню
        /// </summary>
        public string Image { get; set; }

        /// <summary>
        /// Приоритет
        /// </summary>
        public long Prority { get; set; }
    }
}
