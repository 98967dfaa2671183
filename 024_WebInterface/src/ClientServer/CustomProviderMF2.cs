using System.Collections.Generic;

namespace ClientServer
{
    /// <summary>
    /// Describes one input field of a provider. All members are plain settable properties with no
    /// checks, so any of them may be null or zero.
    /// </summary>
    public class CustomProviderMFField
    {
        public string FieldName
        {
            get;
            set;
        }

        public string ParamName
        {
            get;
            set;
        }

        public int FieldMask
        {
            get;
            set;
        }

        public string FieldEnumValues
        {
            get;
            set;
        }

        public bool isRequired
        {
            get;
            set;
        }

        public string DefaultValue
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Provider description. ListField is never initialized here, so callers must check it for null
    /// before enumerating it.
    /// </summary>
    public class CustomProviderMF2
    {
        public string Name
        {
            get;
            set;
        }

        public byte[] Image
        {
            get;
            set;
        }

        /// <summary>
        /// ID сервиса
        /// </summary>
        public string ServiceID 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// ID основной группы, в которую входит услуга
        /// </summary>
        public long MainGroupID
        {
            get;
            set;
        }

        /// <summary>
        /// Признак видимости услуга на экране результата поиска услуг инфомата
        /// </summary>
        public long VisualID
        {
            get;
            set;
        }

        /// <summary>
        /// Примечание
        /// </summary>
        public string AddInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Список полей поставщика
        /// </summary>
        public IList<CustomProviderMFField> ListField
        {
            get;
            set;
        }
    }
}
