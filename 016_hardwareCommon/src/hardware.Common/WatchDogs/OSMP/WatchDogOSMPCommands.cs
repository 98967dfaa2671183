namespace hardware.Common.WatchDogs.OSMP
{
    /// <summary>
    /// Класс команд сторожевого таймера, принадлежащего процессингу ОСМП
    /// </summary>
    internal static class WatchDogOSMPCommands
    {
        /// <summary>
        ///	Команда старта
        /// </summary>
        public readonly static byte[] START = { 0x4F, 0x53, 0x50, 0x03 };

        /// <summary>
        ///	Команда остановки
        /// </summary>
        public readonly static byte[] STOP = { 0x4F, 0x53, 0x50, 0x04 };

        /// <summary>
        ///	Команда проверки жизни
        /// </summary>
        public readonly static byte[] LIFE = { 0x4F, 0x53, 0x50, 0x05 };

        /// <summary>
        ///	Команда запроса сброса модема
        /// </summary>
        public readonly static byte[] RESET_MODEM = { 0x4F, 0x53, 0x50, 0x02 };

        /// <summary>
        ///	Команда запроса сброса ПК
        /// </summary>
        public readonly static byte[] RESET_PC = { 0x4F, 0x53, 0x50, 0xAE };
    }
}
