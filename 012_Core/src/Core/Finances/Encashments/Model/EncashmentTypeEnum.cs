/*
 * Encashment scope: bill acceptor only, coin acceptor only, or full, with Russian descriptions.
 */
using System.ComponentModel;

namespace Core.Finances.Encashments.Model {
    public enum EncashmentTypeEnum {
        [Description("только купюроприемника")]
        OnlyBillAcceptor,
        [Description("только монетоприемника")]
        OnlyCoinAcceptor,
        [Description("полная")]
        Full
    }
}
