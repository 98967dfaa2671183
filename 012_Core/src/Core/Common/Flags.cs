namespace Core.Common
{
    /// <summary>
    /// Флаги состояния приложения
    /// </summary>
    public class Flags
    {
        public bool APNIsInstalled { get; set; }

        public bool AdvUpdateThreadIsExecuting { get; set; }

        public bool CheckPrinterStatusIsExecuting { get; set; }

        public bool LoadValidatorFirmwareThreadIsExecuting { get; set; }

        public bool ModemIsIdentified { get; set; }

        public bool ModemPortIsTested { get; set; }

        public bool NetworkThreadIsExecuting { get; set; }

        public bool NetworkThreadIsFirstCall { get; set; }

        public bool SIMCardIsIdentified { get; set; }

        public bool TestBillAcceptorIsExecuting { get; set; }

        public bool TestCoinSolveIsExecuting { get; set; }

        public bool TestNetworkIsExecuting { get; set; }

        public bool UpdateThreadIsExecuting { get; set; }
    }
}
