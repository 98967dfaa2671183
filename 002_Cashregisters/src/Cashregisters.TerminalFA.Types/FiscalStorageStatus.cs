namespace Cashregisters.TerminalFA.Types
{
    /// <summary>
    /// Статус фискального накопителя
    /// </summary>
    internal class FiscalStorageStatus
    {
        public ErrorCode Result { get; set; }

        public FiscalStorageLifePhase LifePhase { get; set; }

        /// <summary>
        /// Открытый документ, 0 - нет
        /// </summary>
        public byte CurrentDocument { get; set; }

        public byte DocumentData { get; set; }

        public bool SessionIsOpen { get; set; }

        public byte Flags { get; set; }
    }
}
