/*
 * Converts integers to and from packed BCD, where each byte holds two decimal digits with the
 * higher digit in the upper four bits. It also renders a number as a fixed-width array of ASCII
 * digit bytes. Encoding works on the decimal string of the number. The decoders fold bytes left to
 * right, so the first byte is the most significant digit pair.
 */
using System.Collections.Generic;

namespace hardware.Common.Algoritms
{
    /// <summary>
    /// Класс для преобразования чисел в формат BCD и обратно
    /// </summary>
    public static class BCDConverter
    {
        public static byte[] ConvertToBCD(int number, int bytes)
        {
            string mask = new string('0', bytes * 2);
            // Zero-padding to bytes * 2 digits gives an even-length string: 1234 with bytes = 3
            // becomes "001234", which yields the bytes 0x00, 0x12, 0x34. The number must be
            // non-negative and have at most bytes * 2 digits; a longer string of odd length makes
            // the second Substring throw.
            string formattedNumber = number.ToString(mask);
            var result = new List<byte>();
            while (formattedNumber.Length > 0)
            {
                // The first character of each remaining pair goes into the high nibble and the
                // second into the low nibble.
                byte tmp = (byte)(byte.Parse(formattedNumber.Substring(0, 1)) << 4 | byte.Parse(formattedNumber.Substring(1, 1)));
                result.Add(tmp);
                formattedNumber = formattedNumber.Remove(0, 2);
            }
            return result.ToArray();
        }

        public static byte[] ToByteCharArray(uint value, int arrayLength, char defaultValue)
        {
            var valueString = value.ToString();
            var result = new byte[arrayLength];

            // Digits are right-aligned: value 42 with length 5 and '0' gives the bytes of "00042".
            // The digits must fit in arrayLength, otherwise startIndex is negative and the second
            // loop indexes out of range.
            var startIndex = result.Length - valueString.Length;
            if (startIndex > 0)
            {
                for (int i = 0; i < startIndex; i++)
                {
                    result[i] = (byte)defaultValue;
                }
            }

            for (int i = startIndex; i < result.Length; i++)
            {
                result[i] = (byte)valueString[i - startIndex];
            }

            return result;
        }

        // конвертирует упакованное поле, записанное в формате BCD в число
        public static byte ToByte(byte bcd)
        {
            // For example 0x47 becomes 4 * 10 + 7 = 47.
            return (byte)((bcd >> 4) * 10 + (bcd & 0x0F));
        }

        // конвертирует массив байтов в формате BCD в decimal
        public static decimal ToDecimal(IEnumerable<byte> bcd)
        {
            var result = new decimal(0);
            foreach (var item in bcd)
            {
                // Each byte shifts the total by two decimal digits: {0x12, 0x34} gives 12, then 12
                // * 100 + 34 = 1234. An empty sequence returns 0.
                result *= 100M;
                result += ToByte(item);
            }
            return result;
        }

        // конвертирует массив байтов в формате BCD в int
        public static int ToInt(IEnumerable<byte> bcd)
        {
            var result = 0;
            foreach (var item in bcd)
            {
                // Four bytes (eight digits) always fit in an int; more bytes can exceed its range.
                result *= 100;
                result += ToByte(item);
            }
            return result;
        }

        // конвертирует массив байтов в формате BCD в long
        public static long ToLong(IEnumerable<byte> bcd)
        {
            var result = 0L;
            foreach (var item in bcd)
            {
                // Nine bytes (18 digits) always fit in a long.
                result *= 100L;
                result += ToByte(item);
            }
            return result;
        }
    }
}
