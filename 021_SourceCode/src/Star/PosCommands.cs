namespace Star
{
    internal static class PosCommands
    {
        internal static readonly byte[] Initialize = { 0x1B, 0x40 };
        
        internal static readonly byte[] SetwindowsCyrillicCodePage = { 0x1B, 0x74, 17 };

        internal static readonly byte[] SetFontTypeA = { 0x1B, 0x21, 0 };

        internal static readonly byte[] SetFontTypeB = { 0x1B, 0x21, 1 };

        internal static readonly byte[] GetErrorStatus = { 0x10, 0x4, 0x3 };

        internal static byte[] GetPrinterStatus = { 0x10, 0x4, 0x1 };

        internal static byte[] StatusTransmission = { 0x10, 0x4, 0x2 };

        internal static readonly byte[] GetPaperRollSensorStatus = { 0x10, 0x4, 0x4 };

        internal static byte[] SetLineSpacing(byte value)
        {
            return new byte[] { 27, 51, value};
        }

        internal static byte[] SelectPrintMode(byte value)
        {
            return new byte[] { 27, 33, value };
        }

        internal static byte[] SelectJustify(byte justify)
        {
            return new byte[] { 27, 97, justify };
        }

        /// <summary>
        ///     Команда подачи строк
        /// </summary>
        /// <param name="n">кол-во строк</param>
        internal static byte[] FeedNLines(byte n)
        {
            return new byte[] { 0x1b, 0x64, n };
        }

        /// <summary>
        ///     Команда отступов
        /// </summary>
        /// <param name="margin">кол-во</param>
        internal static byte[] SetLeftMargin(int margin)
        {
            margin *= 8;
            byte nh, nl;
            nh = (byte)(margin / 0x100);
            nl = (byte)(margin - (nh * 0x100));
            return new byte[] { 0x1D, 0x4C, nl, nh };
        }
        
        internal static byte[] SetPrintableArea(int size)
        {
            size *= 8;
            byte nh, nl;
            nh = (byte)(size / 0x100);
            nl = (byte)(size - (nh * 0x100));
            return new byte[] { 0x1D, 0x57, nl, nh };
        }

        /// <summary>
        ///     Команда нарезки бумаги
        /// </summary>
        /// <param name="partialCut">если true - то частичная, false - то полная</param>
        internal static byte[] CutCommands(bool partialCut)
        {
            return new byte[] { 0x1D, 0x56, (byte)(partialCut ? 0x42 : 0x41), 1 };
        }
    }
}
