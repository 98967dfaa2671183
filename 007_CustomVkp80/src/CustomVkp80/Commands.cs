using System;
using System.Collections.Generic;

namespace CustomVkp80
{
    /// <summary>
    /// Holds the printer command byte sequences. The readonly fields fix only the array reference,
    /// so each array is one shared instance and callers must not write into it.
    /// </summary>
    internal static class Commands
    {
        /// <summary>
        /// This command is sent directly to the printer.
        /// After printer ID #1H or #2H is reached, ASB and off-line status are sent to the host’s receive buffer. 
        /// This command is for real time response and so function is also possible while the printer is busy.
        /// </summary>
        internal static readonly byte[] TransmitPrinterIdModel = new byte[] { 0x1d, 0x49, 0x01 };

        /// <summary>
        /// This command is sent directly to the printer.
        /// After printer ID #1H or #2H is reached, ASB and off-line status are sent to the host’s receive buffer.
        /// This command is for real time response and so function is also possible while the printer is busy.
        /// </summary>
        internal static readonly byte[] TransmitPrinterIdRomVersion = new byte[] { 0x1d, 0x49, 0x03 };

        /// <summary>
        /// This command is sent directly to the printer.
        /// The command ESC @ interrupts jobs queued in the printer, and is placed in a print pending loop in printer buffer memory. Not performed until OFF-LINE condition is reached.
        /// </summary>
        internal static readonly byte[] Initialize = new byte[] { 0x1b, 0x40 };

        /// <summary>
        /// This command is placed in printer buffer memory for proper sequence in printing.
        /// Begins printing if there is at least one horizontal line in buffer memory.
        /// If the command is received when there is no data in the printer buffer memory, manual paper feed only is performed.
        /// </summary>
        internal static readonly byte[] Ejection = new byte[] { 0x1d, 0x65, 0x05 };

        /// <summary>
        /// This command is placed in printer buffer memory for proper sequence in printing.
        /// Begins printing if there is at least one horizontal line in buffer memory.
        /// </summary>
        internal static readonly byte[] Retract = new byte[] { 0x1d, 0x65, 0x02 };

        /// <summary>
        /// This command is placed in printer buffer memory for proper sequence in printing.
        /// </summary>
        internal static readonly byte[] CutsPaper = new byte[] { 0x1B, 0x69 };

        /// <summary>
        /// This command is placed in printer buffer memory for proper sequence in printing.
        /// Feeds paper by [vertical motion unit x 3].
        /// If command is received when there is no data in the printer buffer memory,
        /// manual paper feed only is performed.
        /// </summary>
        internal static readonly byte[] Dispense = new byte[] { 0x1d, 0x65, 0x03, 0x1E };

        /// <summary>
        /// This command is sent directly to the printer,. 
        /// Transmits offline status. After printer ID #1H is reached, and offline status is sent to the host, it is immediately cleared from the printer memory.
        /// </summary>
        internal static readonly byte[] OffLineStatusTransmission = new byte[] { 0x10, 0x04, 0x02 };

        /// <summary>
        /// This command is sent directly to the printer.
        /// Transmits roll paper sensor status. After printer ID #4H is reached, and status is sent to the host, it is immediately cleared from the printer memory.
        /// </summary>
        internal static readonly byte[] PaperRollSensorStatus = new byte[] { 0x10, 0x04, 0x04 };

        /// <summary>
        /// This command is sent directly to the printer.
        /// Transmits recoverable-error cause, irrecoverable-error cause and paper roll sensor. 
        /// After printer ID #EH is reached, and status is sent to the host, it is immediately cleared from the printer memory.
        /// </summary>
        internal static readonly byte[] TotalStatus = new byte[] { 0x10, 0x04, 0x14 };

        /// <summary>
        /// This command is sent directly to the printer.
        /// Transmitts paper roll low near end. After printer ID #1H is sent, and status is sent to the host, it is immediately cleared from the printer buffer memory.
        /// </summary>
        internal static readonly byte[] PrintStatus = new byte[] { 0x10, 0x04, 0x11 };

        internal static byte[] BitmapHeader = new byte[] { 0x1d, 0x76, 0x30, 0x03, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// The timeout goes in as a single byte, so only 0 to 255 survive. 256 is sent as 0 and 300
        /// as 44.
        /// </summary>
        internal static byte[] RetractTimeout(int timeout)
        {
            var command = new byte[] { 0x1d, 0x65, 0x20, 0x08, 0x00 };
            command[4] = (byte)timeout;
            return command;
        }

        /// <summary>
        /// The mode byte is passed through unchecked.
        /// </summary>
        internal static byte[] SetCpiMode(byte mode)
        {
            var commandOfCpMode = new byte[]
            {
                0x1B,
                0xC1,
                mode,
            };

            return commandOfCpMode;
        }

        internal static byte[] SetLineFeedWidth(byte pitchValue)
        {
            var commandOflineFeedWidth = new byte[]
            {
                0x1B,
                0x33,
                pitchValue,
            };

            return commandOflineFeedWidth;
        }

        /// <summary>
        /// This command is placed in printer buffer memory for proper sequence in printing.
        /// </summary>

        internal static readonly byte[] SelectLeftJustify = new byte[] { 0x1b, 0x61, 0x00 };

        internal static readonly byte[] SelectFontA = new byte[] { 0x1b, 0x21, 0x00 };

        internal static readonly byte[] SelectFontB = new byte[] { 0x1b, 0x21, 0x01 };

        internal static readonly byte[] SelectBoltPrintMode = new byte[] { 0x1b, 0x21, 0x3e };

        internal static byte[] SelectPrintMode(byte mode)
        {
            var commandOfPrintMode = new byte[]
            {
                0x1B,
                0x21,
                mode
            };

            return commandOfPrintMode;
        }

        internal static byte[] SelectJustify(byte justify)
        {
            var commandOfJustify = new byte[]
            {
                0x1B,
                0x61,
                justify
            };

            return commandOfJustify;
        }

        internal static readonly byte[] PrintAndLineFeed = new byte[]
        {
            0x0A
        };

        internal static readonly byte[] SmallLineSpacing = new byte[]
        {
            0x1b,
            0x33,
            0x00
        };

        internal static byte[] SetOemCodePage(int oem)
        {
            var commandOfOemCodePage = new byte[]
            {
                0x1B,
                0x74,
                GetOemCodepage(oem),
            };

            return commandOfOemCodePage;
        }

        /// <summary>
        /// Any code page not listed falls back to 0x00, the same value as 437, so an unsupported
        /// page prints with the 437 table and raises no error.
        /// </summary>
        private static byte GetOemCodepage(int oem)
        {
            switch (oem)
            {
                case 437:
                    return 0x00;
                case 850:
                    return 0x02;
                case 858:
                    return 0x13;
                case 860:
                    return 0x03;
                case 863:
                    return 0x04;
                case 865:
                    return 0x05;
                default:
                    return 0x00;
            }
        }

        /// <summary>
        /// This uses the same ESC t command as SetOemCodePage but sends the raw value cast to a
        /// byte, with no mapping.
        /// </summary>
        internal static byte[] SetLangCodeKit(int langCode)
        {
            var commandOfLangCodeKit = new byte[]
            {
                0x1B,
                0x74,
                (byte)langCode,
            };

            return commandOfLangCodeKit;
        }

        internal static byte[] SetBarCodeHeight(byte height)
        {
            var commandOfBarCodeHeight = new byte[]
            {
                0x1D,
                0x68,
                height,
            };

            return commandOfBarCodeHeight;
        }

        internal static readonly byte[] Tab = new byte[] { 0x09 };

        internal static readonly byte[] HRIFontTypeA = new byte[] { 0x1d, 0x66, 0x00 };

        internal static readonly byte[] HRIFontTypeB = new byte[] { 0x1d, 0x66, 0x01 };

        /// <summary>
        /// The length byte counts the two prefix bytes 0x7B 0x42 plus the text, so 10 text bytes
        /// give 12. Text longer than 253 bytes wraps this byte.
        /// </summary>
        internal static byte[] PrintBarCodeInCode128TypeB(byte[] textBytes)
        {
            List<byte> list = new List<byte>
            {
                0x1D,
                0x6B,
                0x49,
                (byte)(textBytes.Length + 2),
                0x7B,
                0x42
            };

            list.AddRange(textBytes);

            return list.ToArray();
        }

        /// <summary>
        /// Type C packs two decimal digits per data byte. For example, "123456" sends a length of 5
        /// followed by the bytes 12, 34 and 56.
        /// </summary>
        internal static byte[] PrintBarCodeInCode128TypeC(string text)
        {
            List<byte> list = new List<byte>
            {
                0x1D,
                0x6B,
                0x49,
                (byte)(text.Length / 2 + 2),
                0x7B,
                0x43
            };

            // The loop stops before an unpaired last character, so odd-length text drops its final
            // digit. This matches the Length / 2 count above.
            for (int i = 0; i < text.Length - 1; i += 2)
            {
                // Convert.ToByte parses the pair as decimal and throws a FormatException on any
                // non-digit pair.
                list.Add(Convert.ToByte(text.Substring(i, 2)));
            }

            return list.ToArray();
        }

        internal static byte[] SetBarCodeWidth(byte width)
        {
            var commandOfBarCodeWidth = new byte[]
            {
                0x1D,
                0x77,
                width,
            };

            return commandOfBarCodeWidth;
        }

        /// <summary>
        /// The margin is multiplied by 8 before being sent in two bytes, low byte (nL) first and
        /// high byte (mL) second. For example, 40 becomes 320, which is sent as nL = 64 and mL = 1.
        /// Once the scaled value reaches 65536 (an input of 8192), mL wraps to 0.
        /// </summary>
        internal static byte[] SetLeftMargin(int margin)
        {
            margin *= 8;

            byte mL = (byte)(margin / 256);
            byte nL = (byte)(margin % 256);

            var commandOfLeftMargin = new byte[]
            {
                0x1D,
                0x4C,
                nL,
                mL
            };

            return commandOfLeftMargin;
        }

        /// <summary>
        /// This uses the same scaling and byte order as SetLeftMargin. For example, 10 becomes 80,
        /// which is sent as nL = 80 and mL = 0.
        /// </summary>
        internal static byte[] SetAbsolutePosition(int margin)
        {
            margin *= 8;

            byte mL = (byte)(margin / 256);
            byte nL = (byte)(margin % 256);

            var commandOfAbsolutePosition = new byte[]
            {
                0x1B,
                0x24,
                nL,
                mL
            };

            return commandOfAbsolutePosition;
        }

        /// <summary>
        /// This uses the same scaling and byte order as SetLeftMargin, so an input of 72 becomes
        /// 576, which is sent as nL = 64 and mL = 2.
        /// </summary>
        internal static byte[] SetPrintableArea(int size)
        {
            size *= 8;

            byte mL = (byte)(size / 256);
            byte nL = (byte)(size % 256);

            var commandOfPrintableArea = new byte[]
            {
                0x1D,
                0x57,
                nL,
                mL
            };

            return commandOfPrintableArea;
        }

        internal static byte[] PrintAndFeedNLines(byte n)
        {
            var commandOfLinefeed = new byte[]
            {
                0x1B,
                0x64,
                n
            };

            return commandOfLinefeed;
        }

        /// <summary>
        /// https://reference.epson-biz.com/modules/ref_escpos_en/index.php?content_id=71
        /// </summary>
        /// <param name="verticalDot24BitMode">Vertical 24-bit mode if true, Vertical 8-bit mode if false</param>
        /// <param name="doubleDensity">Double density if true, normal density if false</param>
        /// <param name="image">Data to be printed</param>
        public static byte[] PrintBitImage(bool verticalDot24BitMode, bool doubleDensity, byte[] image)
        {
            // In 24-dot mode each column takes three bytes, so the count sent is columns, not
            // bytes. For example, 600 bytes give 200 columns. A length that is not a multiple of 3
            // is rounded down in the count, yet every byte is still appended.
            int imageSize = verticalDot24BitMode ? image.Length / 3 : image.Length;
            // The mode byte m is 0 or 1 for 8-dot and 32 or 33 for 24-dot, where the low bit
            // selects double density.
            var mode = verticalDot24BitMode ? 32 : 0;

            List<byte> list = new List<byte>
            {
                0x1B, //ESC
                0x2A, //*
                (byte)(doubleDensity ? mode | 1 : mode), //m
                (byte)(imageSize & 0xFF), //nL
                (byte)((imageSize >> 8) & 0xFF), //nH
            };
            // The image bytes are appended unchanged, so the caller must already lay them out
            // column by column.
            list.AddRange(image);

            return list.ToArray();
        }

        /// <summary>
        /// https://reference.epson-biz.com/modules/ref_escpos_en/index.php?content_id=140
        /// </summary>
        /// <param name="width">Width in bytes</param>
        /// <param name="height">height in pixels</param>
        /// <param name="mode">normal 0, DW = 1, DH = 2, DW*DH = 3</param>
        public static List<byte> PrintRasterBitImage(int width, int height, byte mode, byte[] data)
        {
            // The full sequence is GS v 0 m xL xH yL yH followed by the data. The width is in
            // bytes, so 48 bytes cover 384 dots. The data should hold width × height bytes.
            List<byte> list = new List<byte>(new byte[] { 0x1d, (byte)'v', (byte)'0' })
            {
                mode,
                (byte)(width & 0xFF),
                (byte)((width >> 8) & 0xFF),
                (byte)(height & 0xFF),
                (byte)((height >> 8) & 0xFF)
            };
            list.AddRange(data);
            return list;
        }
    }
}
