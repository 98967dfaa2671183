/*
 * Encodes amounts and quantities as little-endian integer bytes: prices as whole hundredths,
 * quantities as millionths with trailing decimal zeros stripped and a leading scale byte. Each
 * factory method fills the private list that callers read through Size and ToArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cashregisters.TerminalFA
{
    public class ByteValue
    {
        List<byte> Value { get; set; }

        private ByteValue()
        {
            Value = new List<byte>();
        }

        public byte[] ToArray()
        {
            return Value.ToArray();
        }

        public int Size { get { return Value.Count; } }

        /// <summary>
        /// Bytes go low-first and stop once the rest is zero, so at least one byte is written;
        /// 12.34 becomes 1234 = 0x04D2, giving D2 04, and 0 gives a single 00.
        /// </summary>
        public static ByteValue ConvertToPrice(double value)
        {
            var result = new ByteValue();

            ulong pr = (ulong)Convert.ToInt64(value * 100);          

            do
            {
                var lowByte = (byte)(0xFF & pr);
                pr = pr >> 8;
                result.Value.Add(lowByte);
            }
            while (pr > 0);
            
            return result;
        }

        /// <summary>
        /// Same scaling, but the output is always five bytes, padded with zeros.
        /// </summary>
        public static ByteValue ConvertToPrice5(double value)
        {
            var result = new ByteValue();

            ulong pr = (ulong)Convert.ToInt64(value * 100);

            for (int i = 0; i < 5; i++)
            {
                var lowByte = (byte)(0xFF & pr);
                pr = pr >> 8;
                result.Value.Add(lowByte);
            }
            
            return result;
        }

        public static ByteValue ConvertToCount(double value)
        {
            byte scale = 6;
            ulong res = Convert.ToUInt64(value * 1000000);
            // Strips trailing zeros and lowers the scale each time: 2.5 gives 2500000, then 25
            // with scale 1, so the output is 01 19; 1 gives 00 01.
            while(res % 10 == 0 && scale > 0)
            {
                res /= 10;
                scale--;
            }
            var result = new ByteValue();
            result.Value.Add(scale);
            do
            {
                var lowByte = (byte)(0xFF & res);
                res = res >> 8;               
                result.Value.Add(lowByte);
            }
            while(res > 0);

            return result;
        }
    }
}
