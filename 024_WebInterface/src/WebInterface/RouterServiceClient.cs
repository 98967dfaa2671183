/*
 * WCF client for IRouterService that loads its endpoint from the named configuration entry and
 * forwards untyped messages over its channel.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace WebInterface
{
    class RouterServiceClient : ClientBase<IRouterService>, IRouterService
    {
        public RouterServiceClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Отправка сообщения
        /// </summary>
        /// <param name="unTyped">Сообщение</param>
        /// <returns>Ответное сообщение</returns>
        public Message SendMessage(Message unTyped)
        {
            // Sends the message as is and returns the reply unchanged.
            return Channel.SendMessage(unTyped); 
        }
    }
}
