/*
 * Converts protocol byte fields to and from integers, code-page 866 strings and timestamps.
 * Fixed-width integers go through BitConverter in host order, ToUInt64 reads any length
 * little-endian, and the DateTime helpers use big-endian seconds since the Unix epoch.
 */
using System;
using System.Text;

namespace hardware.Common.Algoritms
{
    public static class FNTypes
    {
        static Encoding encoding = Encoding.GetEncoding(866);
        static DateTime startDate = new DateTime(1970, 1, 1);

        public static UInt32 ToUInt32(byte[] data)
        {
            return BitConverter.ToUInt32(data, 0);
        }

        public static byte[] FromUInt32(UInt32 value)
        {
            return BitConverter.GetBytes(value);
        }

        public static UInt16 ToUInt16(byte[] data)
        {
            return BitConverter.ToUInt16(data, 0);
        }

        public static UInt64 ToUInt64(byte[] data)
        {
            // Walking from the last byte makes it the most significant, so {0x01, 0x02} gives
            // 0x0201.
            int i = data.Length - 1;
            UInt64 res = 0;
            for (; i >= 0; i--)
                res = (res << 8) | data[i];
            return res;
        }

        public static string ToString(byte[] data, bool rtrim = true)
        {
            string res = encoding.GetString(data);
            if (rtrim)
                res = res.TrimEnd(' ');
            return res;
        }

        public static DateTime ToDateTime(byte[] data)
        {
            long seconds = 0;
            // Big-endian: {0x00, 0x00, 0x01, 0x00} is 256 seconds after the epoch.
            for (int i = 0; i < data.Length; i++)
                seconds = (seconds << 8) | data[i];
            return startDate.AddSeconds(seconds);
        }

        public static byte[] FromDateTime(DateTime value)
        {
            var res = new byte[4];

            // Fractional seconds are truncated, and only the low four bytes are written, most
            // significant first.
            var unixTimestamp = (Int64)(value.Subtract(startDate)).TotalSeconds;
            for (int i = 3; i >= 0; i--)
            {
                res[i] = (byte)(unixTimestamp & 0xFF);
                unixTimestamp = unixTimestamp >> 8;
            }
            return res;
        }

        public static byte[] GetDate5Bytes(DateTime value)
        {
            // The year is stored as an offset from 2000, so 2024 becomes 24, one byte per field.
            return new byte[] { (byte)(value.Year - 2000), (byte)value.Month, (byte)value.Day, (byte)value.Hour, (byte)value.Minute };
        }
    }
}
