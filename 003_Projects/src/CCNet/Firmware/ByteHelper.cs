using System;
using System.Linq;

namespace CCNet.Firmware
{
    internal static class ByteHelper
    {
        /// <summary>
        /// Преобразует строку в байты
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            // Each pair of hex digits becomes one byte: "0A1F" gives {0x0A, 0x1F}. An odd trailing
            // digit makes Substring throw.
            return Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
        }

        /// <summary>
        /// Проверка CRC при записи HEX-файла в память
        /// </summary>
        public static bool CheckCRC(byte[] line)
        {
            // Intel HEX checksum rule: all bytes of a record, checksum included, sum to 0 modulo
            // 256.
            byte crc = 0x00;
            foreach (byte b in line)
            {
                crc += b;
            }
            return crc == 0;
        }

        // Конвертирует двухбайтный массив в int16
        public static Int32 GetInt32(byte[] data)
        {
            if (data == null || data.Length != 2)
            {
                throw new Exception("Invalid data");
            }
            // Big-endian: {0x12, 0x34} gives 0x1234.
            return (data[0] << 8 | data[1]);
        }
    }
}
