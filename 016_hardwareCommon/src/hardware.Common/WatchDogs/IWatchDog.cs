/*
 * Contract for a watchdog board that is started and stopped, driven by WorkCycle, and able to
 * reset the modem or PC.
 */
using System;
using hardware.Common.Enums;

namespace hardware.Common.WatchDogs
{
	public interface IWatchDog : IDisposable
	{
        WatchDogModel WatchDogType { get; }
        string WatchDog { get; }
		void Start();
		void Stop();
	    bool ResetModem();
        bool ResetPC();
        void WorkCycle();
    }
}
