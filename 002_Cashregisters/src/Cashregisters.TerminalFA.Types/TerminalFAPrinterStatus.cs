namespace Cashregisters.TerminalFA.Types
{
    /// <summary>
    /// Состояние принтера кассы; всё, кроме OK, - неготовность
    /// </summary>
    public enum TerminalFAPrinterStatus : byte
    {
        OK = 0
    }
}
