/*
 * Contract for a bill dispenser with numbered cassettes. Callers query each cassette's nominal,
 * then dispense from a chosen one.
 */
using System;
using hardware.Common.Enums;

namespace hardware.Common.Dispensers
{
    public interface IBillDispenser : IDisposable
    {
        BillDispenserModel DispenserModel { get; }
        string Init();
        int CassetesCount { get; }
        int CasseteNominal(int casseteNumber);
        int DispenseBills(int billsCount, int casseteNumber);
	}
}
