namespace Cashregisters.TerminalFA.Types
{
    /// <summary>
    /// Фаза жизни ФН: 1 - готов к фискализации, бит 2 - фискальный режим закрыт
    /// </summary>
    public enum FiscalStorageLifePhase : byte
    {
        ReadyForFiscalization = 1,
        FiscalMode = 3,
        PostFiscalMode = 7,
        ArchiveReading = 15
    }
}
