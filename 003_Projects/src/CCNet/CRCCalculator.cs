/*
 * Computes a CCNet CRC-16 bit by bit, using the reflected polynomial 0x8408 and a start value of
 * zero. The running checksum lives in two static byte-sized properties, and Calculate resets them
 * before each message.
 */
using System;

namespace CCNet
{
    internal static class CRCCalculator
    {
        private static UInt32 H { get; set; }

        private static UInt32 L { get; set; }

        /// <summary>
        /// Rebuilds the 16-bit CRC from L as the high byte and H as the low byte, with H already
        /// XORed with the input byte. It then shifts the CRC right eight times and splits it back
        /// into L and H.
        /// </summary>
        private static void CalcCrc(byte bt)
        {
            H = (UInt32)(H ^ bt);

            UInt32 A;
            UInt32 Flag;
            UInt32 CRC = L;
            CRC <<= 8;
            CRC = CRC | H;

            for (A = 0; A < 8; A++)
            {
                Flag = CRC & 0x0001;
                CRC >>= 1;
                if (Flag != 0)
                    CRC ^= 0x8408;
            }
            L = (byte)(CRC >> 8);
            H = (byte)CRC;
        }

        public static void Calculate(byte[] message, out byte h, out byte l)
        {
            UInt32 i;
            h = l = 0;
            L = H = 0;

            for (i = 0; i < message.Length; i++)
            {
                CalcCrc(message[i]);
            }
            UInt32 CRC = H;
            CRC <<= 8;
            CRC += L;

            h = (byte)H;
            l = (byte)L;
        }
    }
}
