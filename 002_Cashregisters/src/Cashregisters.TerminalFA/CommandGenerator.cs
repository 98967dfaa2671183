using System.Collections.Generic;
using System.Linq;
using hardware.Common.Algoritms;

namespace Cashregisters.TerminalFA
{
    /// <summary>
    /// Кадр: 2 байта начала, длина данных (2 байта, старший первым), данные, CRC-16 CCITT
    /// от длины и данных (старший байт первым)
    /// </summary>
    internal static class CommandGenerator
    {
        /// <summary>
        /// Байты начала кадра. Код драйвера их не задает: значение принято здесь.
        /// </summary>
        internal static readonly byte[] FrameStart = { 0xB6, 0x29 };

        private static readonly Crc16Ccitt Crc = new Crc16Ccitt(InitialCrcValue.NonZero1);

        /// <summary>
        /// Кадр команды: код команды и ее данные
        /// </summary>
        public static byte[] GetCommand(KitCommand command, byte[] data = null)
        {
            var payload = new List<byte> { (byte)command };
            if (data != null)
            {
                payload.AddRange(data);
            }

            var frame = FrameStart.Concat(new[] { (byte)(payload.Count >> 8), (byte)payload.Count }).Concat(payload).Concat(new byte[2]).ToArray();
            ushort crc = GetCrc(frame);
            frame[frame.Length - 2] = (byte)(crc >> 8);
            frame[frame.Length - 1] = (byte)crc;
            return frame;
        }

        /// <summary>
        /// CRC кадра по длине из его заголовка
        /// </summary>
        internal static ushort GetCrc(byte[] frame)
        {
            int length = frame[2] << 8 | frame[3];
            return Crc.ComputeChecksum(frame.Skip(2).Take(length + 2).ToArray());
        }
    }
}
