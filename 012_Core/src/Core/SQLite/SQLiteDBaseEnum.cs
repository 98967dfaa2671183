/*
 * Names the SQLite databases; each provider selects its own through DBase, as BankInfoProvider
 * selects Banks.
 */
namespace Core.SQLite {
    public enum SQLiteDBaseEnum {
        DEFCodes,
        MNP,
        Payments,
        Encashments,
        Banks,
        Hopper,
        Dispenser,
        Incomplete,
        FiscalHistory
    }
}
