namespace hardware.Common.CashlessDevice
{
    /// <summary>
    /// Wait is 0, so it is the value of an unassigned field.
    /// </summary>
    public enum CashlessState
    {
        Wait,
        Active,
        Payment,
        /// <summary>
        /// Оплата картой завершена
        /// </summary>
        Done
    }
}
