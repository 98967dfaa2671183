/*
 * Single-instance named-pipe service. SendArgs raises OnArgs on the calling thread. RestartMe and
 * FromReserv queue their events through BeginInvoke, so these one-way calls return before the
 * handlers run.
 */
using System;
using System.ServiceModel;

namespace WebInterface.NetNamedPipe
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class NetNamedPipeServiceSatellite : INetNamedPipeServiceSatellite
    {
        public event Action<string> OnArgs;

        public bool YouRun()
        {
            return true;
        }

		public void SendArgs(string args) {
			if (OnArgs != null) {
				OnArgs(args);
			}
		}

		public event Action<bool> OnRestart;
		
		public void RestartMe(bool afterUpdate) {
			// The flag is passed through to OnRestart unchanged.
			new Action<bool>(MakeRestart).BeginInvoke(afterUpdate, null, null);
		}

		public event Action OnFromReserv;

		public void FromReserv() {
			new Action(_FromReserv).BeginInvoke(null, null);
		}

		private void _FromReserv() {
			if (OnFromReserv != null)
			{
				OnFromReserv();
			}
		}

		/// <summary>
		/// Runs on a pool thread and does nothing when OnRestart has no subscribers.
		/// </summary>
		private void MakeRestart(bool flag) {
			if (OnRestart != null)
			{
				OnRestart(flag);
			}
		}
    }

}
