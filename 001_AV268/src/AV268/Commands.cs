namespace AV268
{
    internal static class Commands
    {
        internal static readonly byte[] Initialize = new byte[] { 0x1B, 0x40 };
        internal static readonly byte[] SetFontTypeA = new byte[] { 0x1B, 0x21, 0x10 };
        internal static readonly byte[] SetFontTypeB = new byte[] { 0x1B, 0x21, 0x00 };
        internal static readonly byte[] Feed = new byte[] { 0x20, 0x0D, 0x0A };
        internal static readonly byte[] GetStatus = new byte[] { 0x1B, 0x76 };
        internal static readonly byte[] SetUserChars = new byte[] { 0x1B, 0x25, 0x01 };
        internal static readonly byte[] SetFactoryChars = new byte[] { 0x1B, 0x25, 0x00 };

        internal static byte[] CutPaper(bool partialCut)
        {
            return new byte[] { 0x1B, (byte)(partialCut ? 0x6D : 0x69) };
        }

        internal static byte[] SelectPrintMode(byte mode)
        {
            return new byte[] { 0x1B, 0x21, mode };
        }
    }
}
