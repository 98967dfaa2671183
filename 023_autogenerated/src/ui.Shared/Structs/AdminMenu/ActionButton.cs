namespace ui.Shared.Structs.AdminMenu
{
    using System.ComponentModel;

    /// <summary>
    /// Действия только для админа.
    /// </summary>
    public enum ActionButton
    {
        /// <summary>
        /// Тест купюроприемника.
        /// </summary>
        [Description("Тест купюроприемника")]
        TestBillAcceptor,

        /// <summary>
        /// Тест принтера.
        /// </summary>
        [Description("Тест принтера/ККТ")]
        TestPrinter,
        
        /// <summary>
        /// Тест монетоприемника.
        /// </summary>
        [Description("Тест монетоприемника")]
        TestCoinSolve,

        /// <summary>
        /// Тест хоппера.
        /// </summary>
        [Description("Тест хоппера")]
        TestCoinHopper,

        /// <summary>
        /// Тест диспенсера.
        /// </summary>
        [Description("Тест диспенсера")]
        TestDispenser,

        /// <summary>
        /// Тест безналичных.
        /// </summary>
        [Description("Тест безнала")]
        TestCashless,

        /// <summary>
        /// Тест связи с сервером.
        /// </summary>
        [Description("Тест связи")]
        TestNetwork,

        /// <summary>
        /// Инкассация.
        /// </summary>
        [Description("Инкассировать")]
        Collect,

        /// <summary>
        /// Опустошить хоппер.
        /// </summary>
        [Description("Опустошить хоппер")]
        EmptyCoinHopper,

        /// <summary>
        /// Загрузка монет.
        /// </summary>
        [Description("Загрузить монеты")]
        UploadCoinHopper,

        /// <summary>
        /// Сброс счетчика безнала.
        /// </summary>
        [Description("Сбросить счетчик безнала")]
        DumpCashless,

        /// <summary>
        /// Загрузка купюр.
        /// </summary>
        [Description("Загрузить купюры")]
        UploadDispenser,

        /// <summary>
        /// История инкассаций.
        /// </summary>
        [Description("История инкассаций")]
        EncashmentHistory
    }

}
