/*
 * WCF contract for passing raw messages through without typed parameters.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace WebInterface
{
    [ServiceContract(ConfigurationName = "RouterService.IRouterService")]
    public interface IRouterService
    {

        /// <summary>
        /// Wildcard Action and ReplyAction let this operation receive any message.
        /// </summary>
        [OperationContract(Action = "*", ReplyAction = "*")]
        Message SendMessage(Message unTyped);
    }
}
