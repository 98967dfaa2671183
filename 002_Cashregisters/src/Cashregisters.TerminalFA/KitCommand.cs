namespace Cashregisters.TerminalFA
{
    /// <summary>
    /// Команды кассы Терминал-ФА. Коды команд код драйвера не задает: значения приняты здесь.
    /// </summary>
    internal enum KitCommand : byte
    {
        GetState = 0x01,
        GetDevicename = 0x02,
        GetHardwareInfo = 0x03,
        GetFnStatus = 0x08,
        GetFnInfo = 0x0A,
        CancelDocument = 0x10,
        BeginDocument = 0x11,
        EndDocument = 0x12,
        CloseSession = 0x13,
        OpenCheck = 0x15,
        AddPosition = 0x16,
        AgentData = 0x17,
        PaymentData = 0x18,
        TotalPosition = 0x19,
        GetShiftStatus = 0x20,
        PrintTextLine = 0x61,
        CutTape = 0x62
    }
}
