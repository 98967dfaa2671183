namespace Core.Checks.Templates
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Класс инкапсулирует в себе обьект строки чека
    /// </summary>
    [Serializable]
    public class CheckLine
    {
        /// <summary>
        /// Выравнивание внутри строки
        /// </summary>
        [XmlAttribute(AttributeName="align")]
        public virtual string Align { get; set; }

        /// <summary>
        /// Ширина строки
        /// </summary>
        [XmlAttribute(AttributeName="width")]
        public virtual string Width { get; set; }

        /// <summary>
        /// Высота строки
        /// </summary>
        [XmlAttribute(AttributeName="height")]
        public virtual string Height { get; set; }

        /// <summary>
        /// Свойства шрифта
        /// </summary>
        [XmlAttribute(AttributeName = "fontattr")]
        public virtual string FontAttr { get; set; }

        /// <summary>
        /// Содержит в себе элементы строки.
        /// </summary>
        [XmlElement(ElementName = "Item")]
        public virtual CheckItem[] Items { get; set; }
    }
}
