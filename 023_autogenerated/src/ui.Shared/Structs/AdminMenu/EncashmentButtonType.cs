namespace ui.Shared.Structs.AdminMenu
{
    using System.ComponentModel;

    /// <summary>
    /// Тип кнопки инкассации.
    /// </summary>
    public enum EncashmentButtonType
    {
        /// <summary>
        /// Нету.
        /// </summary>
        None = 0,

        /// <summary>
        /// Только купюроприемник.
        /// </summary>
        [Description("Инкассация купюроприемника")]
        Banknotes = 1,

        /// <summary>
        /// Только монетоприемник.
        /// </summary>
        [Description("Инкассация монетоприемника")]
        Coins = 2,

        /// <summary>
        /// Купюроприемник и монетоприемник.
        /// </summary>
        [Description("Инкассация купюроприемника и монетоприемника")]
        BanknotesAndCoins = 3
    }
}
