/*
 * Maps device ErrorCode values onto the shared CashregisterStateEnum states, and turns the stored
 * default-tax byte into a TaxType for TerminalFADevice.
 */
using hardware.Common.Cashregisters;
using Cashregisters.TerminalFA.Types;

namespace Cashregisters.TerminalFA
{
    static class TerminalFAHelper
    {
        /// <summary>
        /// Конвертация глобального статуса в статус устройства
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static CashregisterStateEnum ConvertState(ErrorCode code)
        {
            if (code == ErrorCode.OK)
            {
                return CashregisterStateEnum.Regular;
            }

            if (code == ErrorCode.WrongStatePrinter)
            {
                return CashregisterStateEnum.PrinterError;
            }
            if (code == ErrorCode.FiscalStorageNoConnect)
            {
                return CashregisterStateEnum.FiscalStorageNoConnection;                
            }

            if (code == ErrorCode.WaitingTimeExceeded)
            {
                return CashregisterStateEnum.OFDWaitingTimeExceeded;
            }

            // Codes other than the four above map to UnknownError; the device methods still pass
            // the code's description as the exception message.
            return CashregisterStateEnum.UnknownError;
        }

        public static TaxType GetDefaultTax(byte taxes)
        {
            // Zero means no tax system; any other byte is cast as is, even if no named TaxType
            // member matches it.
            if (taxes > 0)
            {
                return (TaxType) taxes;
            }

            return TaxType.Unknown;
        }
    }
}
