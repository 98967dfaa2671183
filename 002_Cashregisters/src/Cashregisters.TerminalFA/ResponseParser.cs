using System.Linq;

namespace Cashregisters.TerminalFA
{
    /// <summary>
    /// Разбор кадра ответа; первый байт данных - код результата
    /// </summary>
    internal static class ResponseParser
    {
        public static bool IsValid(byte[] frame)
        {
            if (frame == null || frame.Length < 6 || frame[0] != CommandGenerator.FrameStart[0] || frame[1] != CommandGenerator.FrameStart[1])
            {
                return false;
            }

            int length = frame[2] << 8 | frame[3];
            return frame.Length == length + 6 && CommandGenerator.GetCrc(frame) == (frame[length + 4] << 8 | frame[length + 5]);
        }

        public static byte[] GetData(byte[] frame)
        {
            return frame.Skip(4).Take(frame[2] << 8 | frame[3]).ToArray();
        }
    }
}
