using System.ComponentModel;

namespace Cashregisters.TerminalFA.Types
{
    /// <summary>
    /// Признак агента: биты тега 1057
    /// </summary>
    public enum AgentType : byte
    {
        [Description("Нет")]
        HasNoAgent = 0,

        [Description("Банковский платежный агент")]
        BankPaymentAgent = 1,

        [Description("Банковский платежный субагент")]
        BankPaymentSubagent = 2,

        [Description("Платежный агент")]
        PaymentAgent = 4,

        [Description("Платежный субагент")]
        PaymentSubagent = 8,

        [Description("Поверенный")]
        Attorney = 16,

        [Description("Комиссионер")]
        CommissionAgent = 32,

        [Description("Агент")]
        OtherAgent = 64
    }
}
