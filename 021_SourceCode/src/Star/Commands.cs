using hardware.Common.Printers.Formatting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Star
{
    internal static class Commands
    {
        internal const string CharacterStringDataDefinition = "RC";
        internal const string SetHeightWidthMultiplier = "i00";
        internal const string CutterControl = "d0";
        internal const string PaperIssue = "I";
        internal const byte ESC = 27;
        internal const byte LF = 10;
        internal const byte NUL = 0;
        
        public static byte[] PrintBarCodeInCode128TypeC(string barcode)
        {            
            List<byte> commands = new List<byte>();
            commands.Add(0x1B); //It is the command character string which shows a header to you.
            commands.Add(0x62); //It is the command character string which shows a header to you.
            commands.Add(0x06); //Barcode Symbol type selection
            commands.Add(0x01); //Class statement. It is framework selection of 0 (0x30) or 1 (0x31).
            commands.Add(0x01); // Disassociation selection of 0 (0x30) or 1 (0x31). In the case of 0 (0x30), substring is selected when the data which received on PrintDensity settings of HRI is printed.
            //print HRI character string if and only if substring is selected. It is not printed if substring is not selected.
            commands.Add(0x46);

            foreach (var symb in barcode)
                commands.Add(Convert.ToByte(symb));

            commands.Add(0x1E);

            return commands.ToArray();
        }

        internal static byte[] LinesToFeed(byte linesToFeed)
        {
            return new byte[]{ 27, 97, linesToFeed };  
             
        }

        internal static byte[] SelectJustify(byte justify)
        {
            return new byte[] { 27, 29, 97, justify };
        }


        internal static readonly byte[] GetENQStatus   = new byte[] { 5 };
        internal static readonly byte[] GetEOTStatus   = new byte[] { 4 };
        internal static readonly byte[] Init = new byte[] { 27, 64 };
        internal static readonly byte[] SetPrintDensity = new byte[] { 27, 30, (byte)'d', 48 };
        internal static readonly byte[] SetRightPitch0 = new byte[] { 27, 32, 0 };
        internal static readonly byte[] SetwindowsCyrillicCodePage = new byte[] { 27, 29, (byte)'t', 34 };
        internal static readonly byte[] LineFeed = new byte[] { 10 };
        internal static readonly byte[] BoldEnable = new byte[] { 27, (byte)'E' };
        internal static readonly byte[] BoldDisable = new byte[] { 27, (byte)'F' };
        internal static readonly byte[] UnderlineEnable = new byte[] { 27, 45, 1 };
        internal static readonly byte[] UnderlineDisable = new byte[] { 27, 45, 0 };
        internal static byte[] SetCharacterFontA = new byte[] { 27, 30, (byte)'F', 0 };
        internal static byte[] SetCharacterFontB = new byte[] { 27, 30, (byte)'F', 1 };

        internal static byte[] GetHeightAndWidthCommand(bool doubleHeight, bool doubleWidth)
        {
            return new byte[] { Commands.ESC, (byte)'i', Convert.ToByte(doubleHeight), Convert.ToByte(doubleWidth) };
        }
                
        /// <summary>
        ///     Команда нарезки бумаги
        /// </summary>
        /// <param name="partialCut">если true - то частичная, false - то полная</param>
        internal static byte[] CutPaper(bool partialCut)
        {
            return new byte[] { 27, 100, Convert.ToByte(partialCut) };
        }

        internal static byte[] GetLineSpacing(bool small)
        {
            if (small)
                return new byte[] { 27, (byte)'z', 0 };
            else
                return new byte[] { 27, (byte)'z', 1 };
        }

        internal static byte[] SetLeftMargin_V1(int margin, int CharPitch)
        {
            return new byte[] { 27, (byte)'l', (byte)(margin * 8 / CharPitch) };
        }

        internal static byte[] SetPrintableArea_V1(int width, int CharPitch)
        {
            return new byte[] { 27, (byte)'Q', (byte)(width * 8 / CharPitch) };
        }

    }
}
