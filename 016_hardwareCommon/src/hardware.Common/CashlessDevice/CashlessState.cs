namespace hardware.Common.CashlessDevice
{
    public enum CashlessState
    {
        Wait,
        Active,
        Payment
    }
}
