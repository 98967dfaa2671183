/*
 * Single-instance named-pipe service that hands most calls to events the host subscribes to, while
 * YouLive always answers true.
 */
using System;
using System.ServiceModel;

namespace WebInterface.NetNamedPipe {
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class NetNamedPipeServiceClient : INetNamedPipeServiceClient{

		public event Func<long[]> OnGetState;

		public long[] GetStates() {
			// Returns null when nobody has subscribed; with several subscribers, only the last
			// handler's result comes back.
			return OnGetState != null ? OnGetState() : null;
		}

		public event Func<bool> OnMayBeReeboot;

		public bool MayBeReebot()
		{
			// With no subscriber, a reboot is allowed.
			return OnMayBeReeboot == null || OnMayBeReeboot();
		}

		public event Func<bool> OnRun;

		public bool YouLive() {
			return true;
		}

		public event Action OnDisposeResource;

		public void DisposeResource() {
			if (OnDisposeResource != null)
			{
				OnDisposeResource();
			}
		}
	}
}
