/*
 * Named-pipe WCF contract for a state query, reboot permission, a liveness check and a one-way
 * resource release.
 */
using System.ServiceModel;

namespace WebInterface.NetNamedPipe {
	[ServiceContract]
	public interface INetNamedPipeServiceClient {
		[OperationContract]
		long[] GetStates();

		[OperationContract]
		bool MayBeReebot();

		[OperationContract]
		bool YouLive();

		[OperationContract(IsOneWay = true)]
		void DisposeResource();
	}
}
