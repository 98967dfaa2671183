/*
 * Status values a bill acceptor reports through OnChangeStatus, with Regular at 0 as the normal
 * state.
 */
namespace hardware.Common.BillAcceptors
{
    public enum BillAcceptorStateEnum
    {
        Regular = 0,
        UnitDisabled,
        CasseteOut,
        CasseteFull,
        BillValidatorJammed,
        CassetteJammed,
        UnknownError,
        Fishing,
        /// <summary>
        /// Принят штрихкод вместо купюры
        /// </summary>
        BarCodeMoney,
    }
}
