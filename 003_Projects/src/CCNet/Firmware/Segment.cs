/*
 * Parses one text line of a firmware image into a Segment. The line is a ':' followed by hex
 * pairs: a data length byte, the middle offset, the block index, the type, the data and one
 * trailing checksum byte. The constructor throws on a missing prefix, an odd number of hex digits,
 * a byte count other than length + 5, or a failed ByteHelper.CheckCRC. FirmwareException carries
 * the messages CCNetDevice raises during an update.
 */
using System;
using System.Linq;

namespace CCNet.Firmware
{
    public class Segment
    {
        private byte[] _data;
        /// <summary>
        /// mid - поле среднего смещения адреса
        /// </summary>
        public int OffsetMiddle { get; set; }
        /// <summary>
        /// index - поле индекса блока
        /// </summary>
        public int BlockIndex { get; set; }
        /// <summary>
        /// тип сегмента
        /// </summary>
        public int SegmentType { get; set; }
        /// <summary>
        /// данные сегмента
        /// </summary>
        public byte[] Data { get { return _data; } }

        public Segment(string input)
        {
            string data = input;
            if (!data.StartsWith(":"))
            {
                throw new Exception("Wrong address line format: " + input);
            }
            data = data.Remove(0, 1);
            // Each byte needs two hex digits, so an odd count cannot be converted.
            if (data.Length % 2 == 1)
            {
                throw new Exception("Wrong address line format: " + input);
            }
            // Example: a first byte of 0x10 (16) requires 21 bytes in total, made of 4 header
            // bytes, 16 data bytes and 1 checksum byte.
            var buffer = ByteHelper.StringToByteArray(data);
            // 1-й байт всегда определяет LEN
            int len = buffer[0];
            // последний - CRC
            if (buffer.Length != len + 5)
            {
                throw new Exception("Wrong Length for line : " + input);
            }
            // проверяем CRC
            if (!ByteHelper.CheckCRC(buffer))
            {
                throw new Exception("Wrong CRC for line : " + input);
            }
            SegmentType = buffer[3];
            OffsetMiddle = buffer[1];
            BlockIndex = buffer[2];
            // Data is the len bytes after the 4-byte header, without the checksum.
            _data = buffer.Skip(4).Take(len).ToArray();
        }
        /// <summary>
        /// Блок типа "address"
        /// </summary>
        public bool IsAddrSegment { get { return SegmentType == 4; } }
        /// <summary>
        /// Блок типа EOF 
        /// </summary>
        public bool IsEOF { get { return SegmentType == 1; } }

        public override string ToString()
        {
            // Shows the offset, index and data size, for use in logs.
            return String.Format("mid={0};index={1};bytes={2}", OffsetMiddle, BlockIndex, _data.Length);
        }
    }

    public class FirmwareException : Exception
    {
        public FirmwareException(string message) : base(message)
        {
        }
    }
}
