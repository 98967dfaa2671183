namespace Cashregisters.TerminalFA.Types
{
    /// <summary>
    /// Параметры текущей смены
    /// </summary>
    public class SessionParameters
    {
        public ErrorCode Result { get; set; }

        public bool SessionIsOpen { get; set; }

        public int SessionNumber { get; set; }

        public int CheckNumber { get; set; }
    }
}
