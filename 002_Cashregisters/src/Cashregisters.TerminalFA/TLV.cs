using System.Collections.Generic;
using System.Text;

namespace Cashregisters.TerminalFA
{
    /// <summary>
    /// Реквизиты ФФД: тег и длина по 2 байта (младший первым), затем значение; строки в CP866.
    /// С тегом и длиной в конструкторе - составной реквизит со своим заголовком.
    /// </summary>
    internal class TLV
    {
        private static readonly Encoding encoding = Encoding.GetEncoding(866);

        private readonly List<byte> data = new List<byte>();

        public TLV()
        {
        }

        public TLV(ushort tag, ushort length)
        {
            AddHeader(tag, length);
        }

        public void AddString(ushort tag, string value)
        {
            Add(tag, encoding.GetBytes(value));
        }

        public void AddByte(ushort tag, byte value)
        {
            Add(tag, new[] { value });
        }

        public void AddByteValue(ushort tag, ByteValue value)
        {
            Add(tag, value.ToArray());
        }

        public byte[] ToArray()
        {
            return data.ToArray();
        }

        private void Add(ushort tag, byte[] value)
        {
            AddHeader(tag, (ushort)value.Length);
            data.AddRange(value);
        }

        private void AddHeader(ushort tag, ushort length)
        {
            data.AddRange(new[] { (byte)tag, (byte)(tag >> 8), (byte)length, (byte)(length >> 8) });
        }
    }
}
