/*
 * Contract for a coin acceptor driver with bool-returning setup calls, a CoinAccepted event,
 * WorkCycle, and settable MustStop and IsWorking flags.
 */
using System;
using hardware.Common.Enums;

namespace hardware.Common.CoinAcceptors
{
    public interface ICoinAcceptor : IDisposable
    {
        CoinAcceptorModel CoinAcceptorType { get; }
		string CoinAcceptor { get; }

		event Action<int> CoinAccepted;
        
        bool GetCoinValues();
        bool Init();
		bool Activate();
        bool Deactivate();
        void Reset();
        void WorkCycle();
        bool MustStop { get; set; }

        bool IsWorking { get; set; }
    }
}
