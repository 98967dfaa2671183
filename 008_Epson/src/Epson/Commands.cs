namespace Epson
{
  internal static class Commands
  {
    internal static readonly byte[] Initialize = new byte[] { 0x1B, 0x40 };
    internal static readonly byte[] SetwindowsCyrillicCodePage = new byte[] { 0x1B, 0x74, 17 };
    internal static readonly byte[] SetFontTypeA = new byte[] { 0x1B, 0x21, 0x00 };
    internal static readonly byte[] SetFontTypeB = new byte[] { 0x1B, 0x21, 0x01 };
    internal static byte[] SetLineSpacing(byte value)
    {
      return new byte[] { 0x1B, 0x33, value };
    }
    internal static byte[] SelectPrintMode(byte value)
    {
      return new byte[] { 0x1B, 0x21, value };
    }
    internal static byte[] SelectJustify(byte justify)
    {
      return new byte[] { 0x1B, 0x61, justify };
    }
    internal static byte[] FeedNLines(byte n)
    {
      return new byte[] { 0x1B, (byte)'d', n };
    }
    internal static byte[] SetLeftMargin(int margin)
    {
      margin *= 8;
      byte nh = (byte)(margin / 256);
      byte nl = (byte)(margin - 256 * nh);
      return new byte[] { 0x1D, 0x4C, nl, nh };
    }
    internal static byte[] SetPrintableArea(int size)
    {
      size *= 8;
      byte nh = (byte)(size / 256);
      byte nl = (byte)(size - 256 * nh);
      return new byte[] { 0x1D, 0x57, nl, nh };
    }
    internal static byte[] GetPrinterStatus = new byte[] { 0x10, 0x04, 0x01 };
    #region GET BYTE MULTYPLE 16
    internal static readonly byte[] GetErrorStatus = new byte[] { 0x10, 0x04, 0x03 };
    internal static byte[] StatusTransmission = new byte[] { 0x10, 0x04, 0x02 };
    internal static readonly byte[] GetPaperRollSensorStatus = new byte[] { 0x10, 0x04, 0x04 };
    #endregion
    }
}
