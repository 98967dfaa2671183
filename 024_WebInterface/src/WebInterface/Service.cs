using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Collections.Generic;

namespace WebInterface
{
    /// <summary>
    /// Класс моделирующий сервис
    /// </summary>
    class Service
    {
        List<EndpointDescription> list;

        public Service(List<EndpointDescription> endps)
        {
            list = endps;
        }

        /// <summary>
        /// Получить конфигурационное имя определенного конфига
        /// </summary>
        /// <param name="type">Тип конфига</param>
        /// <returns>Имя конфига</returns>
        public string GetEndPointConfigName(EndPointsType type)
        {
            // Returns the config name of the first description with the requested type. With no
            // match it returns null, which ProxyBuilder passes on to RouterServiceClient as the
            // config name.
            foreach (EndpointDescription desc in list)
                if (desc.Type == type)
                    return desc.ConfigName;
            return null;
        }
    }
}
