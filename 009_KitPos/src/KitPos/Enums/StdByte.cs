namespace KitPos.Enums
{
    /// <summary>
    /// Служебные коды
    /// </summary>
    public enum StdByte : byte
    {
        /// <summary>
        /// Символ начала последовательности
        /// </summary>
        Start =	0x3A,

        /// <summary>
        /// Символ конца последовательности
        /// </summary>
        Stop =	0x0A
    }
}
