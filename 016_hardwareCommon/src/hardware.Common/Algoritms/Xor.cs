/*
 * Computes a one-byte XOR checksum over a whole sequence or over a slice of a list. An empty input
 * gives 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace hardware.Common.Algoritms
{
    public static class Xor
    {
        public static Byte Calculate(IEnumerable<Byte> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source", "Source sequence can't be null");
            }
            return source.Aggregate((Byte)0, (current, element) => (Byte)(current ^ element));
        }

        public static Byte Calculate(IList<Byte> source, int startIndex, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source", "Source sequence can't be null");
            }
            Byte res = 0;
            // The slice covers indices startIndex up to startIndex+count, exclusive. Bounds are
            // left to the list's indexer, and a count of zero or less returns 0.
            int endIndex = startIndex + count;
            for (int i = startIndex; i < endIndex; i++)
                res ^= source[i];
            return res;
        }
    }
}
