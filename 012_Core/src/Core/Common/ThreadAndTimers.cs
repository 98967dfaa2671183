using System.Threading;

namespace Core.Common
{
    /// <summary>
    /// Таймеры фоновых потоков приложения
    /// </summary>
    public class ThreadAndTimers
    {
        public Timer NetworkThreadTimer { get; set; }

        public Timer PrinterStatusThreadTimer { get; set; }
    }
}
