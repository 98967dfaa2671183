/*
 * Status values returned by cash register status, validation and initialization calls, with
 * Regular meaning normal.
 */
namespace hardware.Common.Cashregisters
{
    public enum CashregisterStateEnum
	{
        Regular = 0,
        PrinterError,
        NotFiscally,
        FiscalStorageNoConnection,
        OFDWaitingTimeExceeded,
        InitError,
        NoAnswer,
        UnknownError
	}
}
