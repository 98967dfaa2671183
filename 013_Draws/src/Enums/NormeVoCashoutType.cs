namespace BellaTro.Enums {
    /// <summary>
    /// Список способов выплаты выигрыша
    /// </summary>
    public enum NormeVoCashoutType {
        /// <summary>
        /// Unknown is first, so it is 0 and is the value of any unset field of this type.
        /// </summary>
        Unknown,
        Mobile,
        Card,
        Money,
    }
}
