namespace KitPos.Enums
{
    /// <summary>
    /// Коды состояния выполнения безналичным ридером
    /// </summary>
    public enum State : byte
    {
        /// <summary>
        /// Ожидание данных
        /// </summary>
        WaitData = 0x00,

        /// <summary>
        /// Ошибка конфигурации
        /// </summary>
        ConfigError = 0x01,

        /// <summary>
        /// Ошибка устройства
        /// </summary>
        ReaderError = 0x03,

        /// <summary>
        /// Ошибка подключения
        /// </summary>
        ConnectionError = 0x04,

        /// <summary>
        /// Платеж прошел
        /// </summary>
        PaymentSuccess = 0x05,

        /// <summary>
        /// Платеж не прошел
        /// </summary>
        PaymentError = 0x06
    }
}
