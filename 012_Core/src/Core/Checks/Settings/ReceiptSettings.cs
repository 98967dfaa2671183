namespace Core.Checks.Settings
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Класс хранит настройки по печати чеков приема наличных на терминале.
    /// </summary>
    [Serializable]
    public class ReceiptSettings
    {
        /// <summary>
        /// Свойство гетер возвращает тип чека приема средств.
        /// </summary>
        public ReceiptType Type { get; set; }

        /// <summary>
        /// Коллекция полей выделяемых жирным шрифтом.
        /// </summary>
        public List<ReceiptField> BoldFields { get; set; }
        
        /// <summary>
        /// Конструктор
        /// </summary>
        public ReceiptSettings()
        {
            // A new instance is Regular with no bold fields, and BoldFields is not null after
            // construction.
            this.Type = ReceiptType.Regular;
            this.BoldFields = new List<ReceiptField>();
        }

        /// <summary>
        /// Метод возвращает конфигурацию чека приема средств по умолчанию.
        /// </summary>
        /// <returns>Конфигурация чека приема средств по умолчанию</returns>
        public static ReceiptSettings Default
        {
            get
            {
                // BoldFields = { ... } is a collection initializer: it adds to the list the
                // constructor created rather than replacing it. Each get builds a new instance, so
                // a caller changing the result never affects later Default values.
                var receiptSettings = new ReceiptSettings
                {
                    BoldFields =
                        {
                            ReceiptField.Transaction,
                            ReceiptField.Terminal,
                            ReceiptField.Date,
                            ReceiptField.Time,
                            ReceiptField.SumAll,
                            ReceiptField.Sum,
                            ReceiptField.Commission,
                            ReceiptField.Provider,
                            ReceiptField.Account,
                            ReceiptField.BrandSite,
                            ReceiptField.Address,
                            ReceiptField.Support,
                            ReceiptField.BrandName
                        }
                };
                return receiptSettings;
            }
        }
    }
}
