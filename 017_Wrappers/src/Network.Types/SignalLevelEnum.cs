namespace Network.Types
{
    /// <summary>
    /// Уровень сигнала по ответу +CSQ
    /// </summary>
    public enum SignalLevelEnum
    {
        Undefined,
        Empty,
        Lowest,
        Low,
        Medium,
        Good,
        Great
    }
}
