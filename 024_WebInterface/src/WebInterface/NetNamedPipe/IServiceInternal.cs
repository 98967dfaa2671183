/*
 * Named-pipe WCF contract with a liveness check and one-way calls to pass arguments, request a
 * restart or signal a switch from reserve.
 */
using System.ServiceModel;

namespace WebInterface.NetNamedPipe
{
    [ServiceContract]
    public interface INetNamedPipeServiceSatellite
    {
        [OperationContract]
        bool YouRun();

        [OperationContract(IsOneWay = true)]
        void SendArgs(string args);

        [OperationContract(IsOneWay = true)]
        void RestartMe(bool afterUpdate);

        [OperationContract(IsOneWay = true)]
        void FromReserv();

    }
}
