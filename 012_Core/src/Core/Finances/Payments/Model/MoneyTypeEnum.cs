/*
 * Money source: banknote acceptor, coin acceptor or bank card, with Russian descriptions.
 */
using System.ComponentModel;

namespace Core.Finances.Payments.Model {
    public enum MoneyTypeEnum {
        [Description("Купюроприемник")]
        Banknote,
        [Description("Монетоприемник")]
        Coin,
        [Description("Банковская карта")]
        Card,
    }
}
