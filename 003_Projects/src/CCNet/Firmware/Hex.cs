/*
 * Helpers for the firmware path. They convert between hex strings and bytes, pack integers in big-
 * and little-endian order, and append or check a Crc16 checksum at the end of a byte array.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CCNet.Firmware
{
    public static class Hex
    {
        public static byte[] HexToByte(string msg)
        {
            msg = msg.Replace(":", string.Empty);

            // Colons are removed first. An odd-length string makes the final Substring call throw.
            byte[] comBuffer = new byte[msg.Length / 2];
            for (int i = 0; i < msg.Length; i += 2)
            {
                comBuffer[i / 2] = System.Convert.ToByte(msg.Substring(i, 2), 16);
            }
            return comBuffer;
        }

        public static string ByteToHex(byte[] comByte)
        {

            var builder = new StringBuilder(comByte.Length * 3);
            foreach (byte data in comByte)
                builder.Append(string.Format("{0:X}", data).PadLeft(2, '0').PadRight(3, ' '));
            return builder.ToString();
        }

        public static long BytesToLong(byte[] bytes)
        {
            int b1 = (bytes[0] & 0xFF);
            int b2 = (bytes[1] & 0xFF);
            int b3 = (bytes[2] & 0xFF);
            int b4 = (bytes[3] & 0xFF);
            // Reads the first four bytes big-endian, so {0x00, 0x01, 0x02, 0x03} gives 0x00010203.
            // b1 is widened to long before the shift, so a leading 0xFF stays positive.
            return (long)b1 << 24 | (int)b2 << 16 | (b3 << 8) | b4;
        }

        public static byte[] ToBigEndian(long data)
        {
            // Keeps only the low 16 bits, high byte first: 0x1234 gives {0x12, 0x34}.
            return new byte[]{
            (byte)((data >> 8) & 0xFF),
            (byte)(data & 0xFF)
        };
        }

        public static byte[] ToLowEndian(long data)
        {
            // Keeps the low 24 bits, low byte first: 0x123456 gives {0x56, 0x34, 0x12}.
            return new byte[]{
             (byte)(data & 0xFF),
             (byte)((data >> 8) & 0xFF),
             (byte)((data >> 16) & 0xFF)
        };
        }

        public static byte[] AddCRC(byte[] bytes)
        {
            IList<byte> ret = bytes.ToList();
            Crc16 crc16 = new Crc16();
            foreach (byte x in crc16.CalculateChecksum(bytes))
            {
                ret.Add(x);
            }
            return ret.ToArray();
        }

        public static bool CheckCRC(byte[] bytes)
        {
            if (bytes.Length < 2)
            {
                return false;
            }
            // Recomputes the checksum over all but the last two bytes and compares the result with
            // those two bytes, so any output of AddCRC passes.
            byte[] bytesCrc16 = bytes.Take(bytes.Length - 2).ToArray();
            byte[] tmpCrc16 = new byte[2] { bytes[bytes.Length - 2], bytes[bytes.Length - 1] };
            Crc16 crc16 = new Crc16();
            return tmpCrc16.SequenceEqual(crc16.CalculateChecksum(bytesCrc16));
        }
    }
}
