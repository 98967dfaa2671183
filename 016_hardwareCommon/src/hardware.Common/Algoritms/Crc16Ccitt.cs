/*
 * Computes a table-driven 16-bit CRC with polynomial 0x1021 (4129), most significant bit first.
 * The constructor fills the 256-entry table once from the chosen initial value, and each
 * ComputeChecksum call then folds every input byte through that table.
 */
using System;

namespace hardware.Common.Algoritms
{
    public class Crc16Ccitt
    {
        const ushort poly = 4129;
        ushort initialValue;

        public ushort ComputeChecksum(byte[] bytes)
        {
            ushort crc = initialValue;
            for (int i = 0; i < bytes.Length; ++i)
            {
                // The top byte of crc xored with the input byte picks a table entry, which is
                // xored into crc shifted left by 8. An empty array returns the initial value
                // unchanged.
                crc = (ushort)((crc << 8) ^ table[(((crc >> 8) ^ (0xFF & bytes[i])))]);
            }
            return crc;
        }

        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            // BitConverter emits the checksum in the host's byte order, which is little-endian on
            // common platforms.
            return BitConverter.GetBytes(ComputeChecksum(bytes));
        }

        ushort[] table = new ushort[256];

        public Crc16Ccitt(InitialCrcValue initialValue)
        {
            this.initialValue = (ushort)initialValue;
            ushort temp, a;
            for (int i = 0; i < table.Length; ++i)
            {
                temp = 0;
                a = (ushort)(i << 8);
                for (int j = 0; j < 8; ++j)
                {
                    if (((temp ^ a) & 0x8000) != 0)
                    {
                        temp = (ushort)((temp << 1) ^ poly);
                    }
                    else
                    {
                        temp <<= 1;
                    }
                    a <<= 1;
                }
                table[i] = temp;
            }
        }
    }
}
