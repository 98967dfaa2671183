namespace Core.Checks.Templates
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Содержит элемент одной строки чека
    /// </summary>
    [Serializable]
    public class CheckItem
    {
        /// <summary>
        /// Статический текст строки
        /// </summary>
        [XmlAttribute(AttributeName="text")]
        public string Text { get; set; }

        /// <summary>
        /// Свойство строки
        /// </summary>
        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }

        /// <summary>
        /// Формат всей строки
        /// </summary>
        [XmlAttribute(AttributeName = "format")]
        public string Format { get; set; }

        /// <summary>
        /// Тип элемента
        /// </summary>
        [XmlAttribute(AttributeName = "type")]
        public string ItemType { get; set; }
    }
}
