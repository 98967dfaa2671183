/*
 * Internal category values. None is declared first, so it is the enum's default value zero, and
 * the others follow in declared order.
 */
namespace GUIModel.Logic.Categories
{
    internal enum Category
    {
        None,
        Internet,
        Games,
        SocialNetworks,
        Fines,
        Taxes,
        Transport,
        CellularTJK,
        CellularUZB,
        CellularKAZ,
        CellularBLR,
        CellularKGZ,
        CellularGEO,
        CellularMDA,
        MoneyTransferTJK,
        MoneyTransferUZB,
        MoneyTransferKAZ,
        MoneyTransferBLR,
        MoneyTransferKGZ,
        MoneyTransferGEO,
        MoneyTransferMDA
    }
}
