/*
 * Connection types: local network as 1, modem as 2.
 */
namespace Core.Settings.Custom.Network {
    public enum ConnectionTypeEnum {
        LocalNetwork = 1,
        Modem = 2
    }
}
