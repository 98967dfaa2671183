using System;

namespace Core.Settings.Custom.Hardware.Devices
{
    /// <summary>
    /// Cashless device on a port. Login and Password are stored as given, with no validation here.
    /// </summary>
    [Serializable]
    public class CashlessLine : DeviceLine
    {
        public hardware.Common.Enums.CashlessDeviceModel Model { get; set; }

        /// <summary>
        /// Логин кешлессного устройства. Для iButton предназначается номер лицензии на использование.
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// Пароль кешлессного устроства.
        /// </summary>
        public string Password { get; set; }
    }
}
