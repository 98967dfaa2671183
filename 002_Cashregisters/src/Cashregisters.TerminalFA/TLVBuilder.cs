/*
 * Builds nested tag-length-value blocks for an item, agent data and payment data. Each block is
 * filled with fixed tags through TLV's Add methods, and ByteValue encodes the amounts and
 * quantities.
 */
namespace Cashregisters.TerminalFA
{
    internal static class TLVBuilder
    {
        public static TLV BuildSubject(string subjectName, double price)
        {
            var pr = ByteValue.ConvertToPrice(price);
            var cnt = ByteValue.ConvertToCount(1);

            // The declared length is 22 plus the name's character count plus the encoded price and
            // count sizes. It must be kept in step with the children added below; the count is
            // always one unit.
            var result = new TLV(1059, (ushort)(22 + subjectName.Length + pr.Size + cnt.Size));
            result.AddString(1030, subjectName);
            result.AddByteValue(1079, pr);
            result.AddByteValue(1023, cnt);
            result.AddByte(1199, 6);
            result.AddByte(1214, 4);
            
            return result;
        }

        /// <summary>
        /// Only agentMask and providerPhone come from the caller; every other field is a fixed
        /// string.
        /// </summary>
        public static TLV BuildAgentData(string providerPhone, byte agentMask)
        {
            var result = new TLV();

            result.AddByte(1057, agentMask);
            result.AddString(1073, "88000000000");
            result.AddString(1044, "Прием наличных денежных средств");
            result.AddString(1074, "88000000001");
            result.AddString(1026, "АО \"Пример\"");
            result.AddString(1016, "0000000000");
            result.AddString(1005, "г.Примерный, ул.Образцовая, д.1");
            result.AddString(1075, "88000000001");
            result.AddString(1171, providerPhone);

            return result;
        }

        public static TLV BuildPaymentData(Types.TaxType tax, double sum)
        {
            var result = new TLV();

            // The tax is written as its enum byte, the sum under 1031, and four more amount tags
            // as zero, each a single 00 byte.
            result.AddByte(1055, (byte)tax);
            result.AddByteValue(1031, ByteValue.ConvertToPrice(sum));
            result.AddByteValue(1081, ByteValue.ConvertToPrice(0));
            result.AddByteValue(1215, ByteValue.ConvertToPrice(0));
            result.AddByteValue(1216, ByteValue.ConvertToPrice(0));
            result.AddByteValue(1217, ByteValue.ConvertToPrice(0));

            return result;
        }
    }
}
