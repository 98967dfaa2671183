/*
 * Extends IPrinter with fiscal receipts via Check, plus status, validation and initialization
 * calls that return CashregisterStateEnum, and a software version.
 */
using System.Collections.Generic;
using hardware.Common.Printers;

namespace hardware.Common.Cashregisters
{
	public interface ICashregister : IPrinter
	{
	    void Check(List<CalculationSubject> subjects, string text, byte agent = 0, byte tax = 0);
        CashregisterStateEnum GetCashregisterStatus();
        CashregisterStateEnum Validate();
        CashregisterStateEnum Initialize();
        string SoftVersion { get; }
    }
}
