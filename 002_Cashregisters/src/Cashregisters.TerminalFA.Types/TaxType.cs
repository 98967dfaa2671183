using System.ComponentModel;

namespace Cashregisters.TerminalFA.Types
{
    /// <summary>
    /// Система налогообложения: биты тега 1055
    /// </summary>
    public enum TaxType : byte
    {
        [Description("Не определена")]
        Unknown = 0,

        [Description("ОСН")]
        Common = 1,

        [Description("УСН доход")]
        SimplifiedIncome = 2,

        [Description("УСН доход - расход")]
        SimplifiedIncomeMinusExpense = 4,

        [Description("ЕНВД")]
        UnifiedImputedIncome = 8,

        [Description("ЕСХН")]
        UnifiedAgricultural = 16,

        [Description("ПСН")]
        Patent = 32
    }
}
