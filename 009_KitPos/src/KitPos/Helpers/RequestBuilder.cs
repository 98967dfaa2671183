using System.Collections.Generic;
using KitPos.Enums;

namespace KitPos.Helpers
{
    /// <summary>
    /// Конструктор запросов к устройству
    /// </summary>
    public static class RequestBuilder
    {
        /// <summary>
        /// Создание запроса к устройству
        /// </summary>
        /// <param name="command">Код команды</param>
        /// <param name="number">Номер команды</param>
        /// <param name="data">Данные</param>
        /// <returns>Массив байтов для отправки в устройство</returns>
        public static byte[] GetRequest(Command command, byte number, byte[] data = null)
        {
            if (data == null) 
                data = new byte[0];

            List<byte> requestBytes = new List<byte>();

            requestBytes.Add((byte)StdByte.Start);
            requestBytes.Add((byte)command);
            requestBytes.Add(number);

            // Length goes low byte first; above 65535 only the low 16 bits remain. E.g. 300 gives
            // 0x2C, 0x01.
            byte high = (byte)(data.Length >> 8);
            byte low  = (byte)(data.Length & 0xFF);

            requestBytes.Add(low);
            requestBytes.Add(high);

            requestBytes.AddRange(data);
            requestBytes.Add((byte)StdByte.Stop);

            // Frames sized a multiple of 64 get a trailing zero: 58 data bytes give 64, sent as
            // 65.
            if (requestBytes.Count % 64 == 0) requestBytes.Add(0);

            return requestBytes.ToArray();
        }
    }
}
