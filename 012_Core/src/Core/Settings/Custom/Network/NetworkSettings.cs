/*
 * Describes how the device connects to the network, and checks the modem fields only when the
 * connection type needs them.
 */
namespace Core.Settings.Custom.Network
{
    using System;

    [Serializable]
    public class NetworkSettings : IAutoValidate
    {
        //------------------------------------------------------------------------------------------------ Свойства
        public ConnectionTypeEnum ConnectionType { get; set; }
        public string ModemPort { get; set; }
        public string ConnectionName { get; set; }
        public string AccessPointName { get; set; }

        //------------------------------------------------------------------------------------------------ Свойства и методы интерфейса IAutoValidate
        public bool IsValid
        {
            get
            {
                // A local network needs no modem data; for example, LocalNetwork with an empty
                // ModemPort is valid.
                if (ConnectionType == ConnectionTypeEnum.LocalNetwork)
                {
                    return true;
                }

                // Every other connection type needs a port and a connection name, while
                // AccessPointName may be empty.
                if (string.IsNullOrEmpty(ModemPort) || string.IsNullOrEmpty(ConnectionName))
                {
                    return false;
                }

                return true;
            }
        }
    }
}
