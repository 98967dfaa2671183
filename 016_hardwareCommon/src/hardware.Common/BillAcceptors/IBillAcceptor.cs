/*
 * Contract for a bill acceptor driver with model and firmware info, lifecycle calls, a WorkCycle
 * entry point and events.
 */
using System;
using hardware.Common.Enums;

namespace hardware.Common.BillAcceptors
{
    public interface IBillAcceptor : IDisposable
	{
	    BillAcceptorModel BillAcceptorType { get; }
	    string BillAcceptor { get; }

	    /// <summary>
	    /// A subscriber answers per amount whether to accept. With several subscribers, the
	    /// multicast delegate returns only the last one's result.
	    /// </summary>
	    event Func<int, bool> CanBeAccepted;
	    event Action<int> BillAccepted;
	    event Action<int> CoinAccepted;
	    event Action<BillAcceptorStateEnum> OnChangeStatus;
	    event Action OnRejecting;

        void WorkCycle();

        void Initialize();
        void Activate();
        void Deactivate();
        string Firmware { get; }
        bool IsBusy { get; }

        void AddTaskToReboot();
	}
}
