/*
 * Groups consecutive Segment records that share a high and a middle address offset. On request it
 * joins their data into one contiguous byte array.
 */
using System.Collections.Generic;
using System.Linq;

namespace CCNet.Firmware
{
    /// <summary>
    /// Содержит 16 сегментов, среднее смещение
    /// </summary>
    public class DataSegment
    {
        public int HiOffset { get; private set; }

        public int MiddleOffset { get; private set; }

        public List<Segment> Segments { get; private set; }

        public DataSegment(int hiOffset, int middleOffset)
        {
            this.HiOffset = hiOffset;
            this.MiddleOffset = middleOffset;
            this.Segments = new List<Segment>();
        }

        public void AddSegment(Segment segment)
        {
            this.Segments.Add(segment);
        }

        /// <summary>
        /// Concatenates the Data of each added segment in insertion order. With no segments it
        /// returns an empty array.
        /// </summary>
        public byte[] GetData()
        {
            IEnumerable<byte> bytes = new byte[] { };
            int i, l = this.Segments.Count;
            for (i = 0; i < l; i++)
            {
                bytes = bytes.Concat(this.Segments[i].Data);
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// For example, hi=0, mid=16 with 16 segments gives "hi=0;mid=16;blocks=16".
        /// </summary>
        public override string ToString()
        {
            return string.Format("hi={0};mid={1};blocks={2}", this.HiOffset, this.MiddleOffset, this.Segments.Count);
        }
    }
}
