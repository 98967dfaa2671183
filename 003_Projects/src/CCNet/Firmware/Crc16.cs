/*
 * Table-driven CRC-16 with the reflected polynomial 0x8408 and a zero start value, which gives the
 * same results as CRCCalculator. The constructor fills the 256-entry table once, and
 * CalculateChecksum then does one table lookup per input byte.
 */
using System;

namespace CCNet.Firmware
{
    public class Crc16
    {
        readonly ushort[] table;

        public Crc16()
        {
            ushort polynomial = Convert.ToUInt16("8408", 16);
            ushort value;
            ushort temp;
            table = new ushort[256];
            for (ushort i = 0; i < table.Length; ++i)
            {
                value = 0;
                temp = i;
                for (byte j = 0; j < 8; ++j)
                {
                    if (((value ^ temp) & 0x0001) != 0)
                    {
                        value = (ushort)((value >> 1) ^ polynomial);
                    }
                    else
                    {
                        value >>= 1;
                    }
                    temp >>= 1;
                }
                table[i] = value;
            }

        }

        /// <summary>
        /// Returns the two checksum bytes in platform byte order through BitConverter, which puts
        /// the low byte first on little-endian machines. An empty input gives two zero bytes.
        /// </summary>
        public byte[] CalculateChecksum(params byte[] bytes)
        {
            ushort crc = 0;
            for (int i = 0; i < bytes.Length; ++i)
            {
                byte index = (byte)(crc ^ bytes[i]);
                crc = (ushort)((crc >> 8) ^ table[index]);
            }
            return BitConverter.GetBytes(crc);
        }
    }
}
