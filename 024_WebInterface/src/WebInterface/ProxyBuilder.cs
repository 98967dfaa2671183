/*
 * Hands out router service proxies built from named endpoint configurations and rotates among
 * services. The constructor registers two services with one Open endpoint each. getService builds
 * a client for the current service and reports address changes through the event, and
 * ServiceExchange moves on to the next service.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Collections.Generic;

namespace WebInterface
{
    /// <summary>
    /// Создает прокси для доступа к сервису.
    /// В зависимости от характера сообщения прокси будет создаваться на определенный адрес
    /// </summary>
    public class ProxyBuilder
    {
        List<Service> services = new List<Service>();
        /// <summary>
        /// Index into services; -1 means none is selected, but the constructor sets it to 0.
        /// </summary>
        int currentService = -1;
        /// <summary>
        /// Holds placeholder text until the first proxy is built, then the last proxy's absolute
        /// URI.
        /// </summary>
        string lastAdress = "Не выбран";
        public event Action<string> onChangeAdressServiceHandler; 

        public ProxyBuilder()
        {
            EndpointDescription ed1 = new EndpointDescription("end1", EndPointsType.Open);
            EndpointDescription ed2 = new EndpointDescription("end2", EndPointsType.Open);
            Service s1 = new Service(new List<EndpointDescription>() { ed1 });
            Service s2 = new Service(new List<EndpointDescription>() { ed2 });
            services.Add(s1);
            services.Add(s2);
            currentService = 0;
        }

        void ToNextService()
        {
            if (currentService != -1)
            {
                // Wraps around, so with two services the index goes 0, 1, 0, 1.
                if (currentService == services.Count - 1)
                    currentService = 0;
                else
                    currentService++;
            }
        }

        /// <summary>
        /// Создает объект, соответствующий конфигу
        /// </summary>
        /// <returns>Объект прокси, соответствующий конфигу</returns>
        public IRouterService getService(EndPointsType type)
        {
            if (currentService != -1)
            {
                // The config name comes from the current service's endpoint of the requested type;
                // each registered service has only an Open one, so any other type yields a null
                // name.
                RouterServiceClient proxy = new RouterServiceClient(services[currentService].GetEndPointConfigName(type));
                // The event fires only when the address differs from the last one, so repeated
                // calls on the same service do not raise it.
                if (lastAdress != proxy.Endpoint.Address.Uri.AbsoluteUri)
                {
                    lastAdress = proxy.Endpoint.Address.Uri.AbsoluteUri;
                    if (onChangeAdressServiceHandler != null)
                        onChangeAdressServiceHandler(lastAdress);
                }
                return proxy;
            }
            return null;
        }

        public void ServiceExchange()
        {
            ToNextService();
        }

        public string Adress
        {
            get
            { return lastAdress; }
        }
    }
}
