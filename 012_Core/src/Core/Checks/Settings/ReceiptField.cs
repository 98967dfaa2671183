/*
 * Keys for the values placed on a receipt, each with a Russian description for display. They cover
 * transaction and terminal data, amounts, performer details and fiscal register data. Members have
 * no explicit numbers, so their values follow declaration order from zero. Because the enum is
 * Serializable, inserting or reordering members shifts the numbers of later members in data
 * serialized by value.
 */
using System;
using System.ComponentModel;

namespace Core.Checks.Settings {
    [Serializable]
    public enum ReceiptField {
        [Description("Номер транзакции")]
        Transaction,
        [Description("Номер терминала")]
        Terminal,
        [Description("Дата")]
        Date,
        [Description("Время")]
        Time,
        [Description("Провайдер")]
        Provider,
        [Description("Номер телефона/счета")]
        Account,
        [Description("Название бренда")]
        BrandName,
        [Description("Сайт бренда")]
        BrandSite,
        [Description("Исполнитель")]
        Performer,
        [Description("ИНН исполнителя")]
        PerformerITN,
        [Description("Адрес установки")]
        Address,
        [Description("Контакты поддержки")]
        Support,
        [Description("Дополнительный текст на чеке")]
        AdditionalTextCheck,
        [Description("Сумма к зачислению")]
        Sum,
        [Description("Внесенная сумма")]
        SumAll,
        [Description("Сумма комиссии")]
        Commission,
        [Description("РН ККТ")]
        RegistrationNumber,
        [Description("ФН")]
        FiscalStorage,
        [Description("Смена")]
        SessionNumber,
        [Description("Чек")]
        CheckNumber,
        [Description("СНО")]
        TaxSystem,
        [Description("ФД")]
        FiscalDocument,
        [Description("ФП")]
        FiscalSign,
        [Description("Дата и время")]
        DateTime,
        [Description("Сумма к зачислению 2")]
        Sum2,
        [Description("Провайдер 2")]
        Provider2,
        [Description("Место расчетов")]
        Place,
        [Description("Автомат")]
        Automat,
        [Description("Агент")]
        Agent,
        /// <summary>
        /// SumCash and SumCashless split the paid amount by cash and cashless means, per their
        /// descriptions.
        /// </summary>
        [Description("Наличными")]
        SumCash,
        [Description("Безналичными")]
        SumCashless
    }
}
