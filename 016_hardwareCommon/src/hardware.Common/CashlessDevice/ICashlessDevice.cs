/*
 * Contract for a card payment device. StartAccept takes the amount, and SumAccepted and
 * OnChangeState report progress until StopAccept.
 */
using System;
using hardware.Common.Enums;

namespace hardware.Common.CashlessDevice
{
	public interface ICashlessDevice : IDisposable
    {
        CashlessDeviceModel CashlessModel { get; }

        event Action<int> SumAccepted;
		event Action<CashlessState> OnChangeState;

	    bool OperationInProgress { get; }

        bool ItsYou();
        void WorkCycle();
        
        void StartAccept(int paymentSum);
        void StopAccept();
    }
}
