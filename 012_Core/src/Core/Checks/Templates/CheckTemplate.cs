namespace Core.Checks.Templates
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Класс предоставляет реализацию шаблона чека
    /// </summary>
    [Serializable]
    public class CheckTemplate
    {
        /// <summary>
        /// Свойство ширина чека
        /// </summary>
        [XmlAttribute(AttributeName="width")]
        public virtual int Width { get; set; }

        /// <summary>
        /// Свойство название чека
        /// </summary>
        [XmlAttribute(AttributeName = "name")]
        public virtual string Name { get; set; }

        /// <summary>
        /// Свойство содержит массив строк чека
        /// </summary>
        [XmlElement(ElementName = "Line")]
        public virtual CheckLine[] Lines { get; set; }
    }
}
