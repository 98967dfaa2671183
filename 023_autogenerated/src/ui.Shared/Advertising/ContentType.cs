namespace ui.Shared.Advertising
{
    /// <summary>
    /// Тип контента рекламы.
    /// </summary>
    public enum ContentType
    {
        /// <summary>
        /// Изображение.
        /// </summary>
        ImageJpg = 1,

        /// <summary>
        /// Html.
        /// </summary>
        Html = 2,

        /// <summary>
        /// Swf.
        /// </summary>
        Swf = 3,

        /// <summary>
        /// Изображение в формате PNG.
        /// </summary>
        ImagePng = 4,

        /// <summary>
        /// Анимация в формате GIF.
        /// </summary>
        ImageGif = 5,

        /// <summary>
        /// Неопределенный контент.
        /// </summary>
        Unknown = 100
    }
}
