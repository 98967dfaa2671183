using System;
using System.Linq;
using System.Text;
using System.Threading;
using hardware.Common;
using hardware.Common.Printers;
using hardware.Common.PortSettings;
using hardware.Common.Printers.Fonts;
using hardware.Common.Enums;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings;
using hardware.Common.Printers.Settings.Concrete.Types;
using hardware.Common.Printers.Settings.Concrete;
using System.Collections.Generic;

namespace Citizen
{
    #region CitizenClasses

    public abstract class CitizenPrinter : BasePrinter, IPrinter
    {
        protected static object _locker = new object();

        protected bool partialCut;
        protected int leftMargin;
        protected Encoding encoding = Encoding.GetEncoding(866);
        protected bool fontTypeA = true;

        public CitizenPrinter(string portName, PortSettings portSettings)
        {
            portSettings.Encoding = encoding;

            CreateOpenedPort(portName, portSettings);
            supportBarCode = true;
        }

        #region implemented abstract members of BasePrinter

        public override PrinterStateEnum GetStatus()
        {
            lock (_locker)
            {
                try
                {
                    return GetStatus(false);
                }
                catch
                {
                    return PrinterStateEnum.UnknownError;
                }
            }
        }

        public override bool SupportQRCodePrint
        {
            get
            {
                return true;
            }
        }

        protected void PrintQrCodeConcrete(hardware.Common.QRCode.IQrData qrCode )
        {
            byte[] cmdStrQRCodeWrite = new byte[] { 0x1D, 0x76, 0x30, 0x03, 0x00, 0x00, 0x00, 0x00 };


            int iPackSize;
            int currIdx = 0;
            int countToLeft = qrCode.QrData.Length;

            cmdStrQRCodeWrite[4] = (byte)((qrCode.Width) & 0xff); // set qr code width 
            cmdStrQRCodeWrite[5] = (byte)((qrCode.Width >> 8) & 0xff);
            cmdStrQRCodeWrite[6] = (byte)((qrCode.Height) & 0xff); // set qr code height 
            cmdStrQRCodeWrite[7] = (byte)((qrCode.Height >> 8) & 0xff);
            WritePort(cmdStrQRCodeWrite);
            while (currIdx < countToLeft)
            {
                
                iPackSize = ((currIdx + 512) < countToLeft) ? 512 : (countToLeft - currIdx);
                WritePort(qrCode.QrData.Skip(currIdx).Take(iPackSize).ToArray());
                currIdx += 512;
                Thread.Sleep(10);
            }

        }

        protected override PrinterStateEnum PrintConcrete(string receipt)
        {
            lock (_locker)
            {
                try
                {
                    int margin = _printerSettings.LeftMargin;

                    PrinterStateEnum state = GetStatus(true);
                    Thread.Sleep(20);

                    if (state == PrinterStateEnum.Regular || state == PrinterStateEnum.PaperNearEnd)
                    {
                        WritePort(Commands.Initialize);
                        WritePort(Commands.SelectRusCharacterTable);

                        if (PrinterType == PrinterModel.CitizenPPU700 && _printerSettings.PaperSize == PaperSizeEnum.Width58)
                        {
                            margin += 21;
                        }

                        WritePort(Commands.SetLeftMargin(margin));

                        if (_printerSettings.PrintableAreaWidth != 0)
                        {
                            WritePort(Commands.SetPrintableArea(_printerSettings.PrintableAreaWidth));
                        }

                        WritePort(fontTypeA ? Commands.SelectNormalPrintMode : Commands.SelectSmallPrintMode);
                        WritePort(Commands.SetLineFeedWidth(Convert.ToByte(fontTypeA ? 36 : 12)));

                        WritePort(encoding.GetBytes(receipt));

                        if (PrinterType == PrinterModel.CitizenPPU700)
                        {
                            WritePort(Commands.PrintAndFeedNLines(Convert.ToByte(_printerSettings.BottomEmptyLineCount)));
                        }
                        else if (PrinterType == PrinterModel.CitizenCST2000)
                        {
                            for (int i = 0; i < _printerSettings.BottomEmptyLineCount; i++)
                            {
                                WritePort(Commands.LF);
                            }
                        }

                        WritePort(Commands.CutPaper(partialCut));

                        return GetPaperStatus();
                    }
                    return state;
                }
                catch (Exception)
                {
                    return PrinterStateEnum.PrintError;
                }
            }
        }

        protected override PrinterStateEnum InitConcrete(PrinterSettings settings)
        {
            int lineLen = _printerSettings.PaperSize == PaperSizeEnum.Width80 ? 72 : 54;

            if (_printerSettings.LeftMargin > 0)
            {
                lineLen -= _printerSettings.LeftMargin;
            }

            if (_printerSettings.PrintableAreaWidth > 0 && _printerSettings.PrintableAreaWidth < lineLen)
            {
                lineLen = _printerSettings.PrintableAreaWidth;
            }

            if (_printerSettings.PrintableAreaWidth > 0 || _printerSettings.LeftMargin > 0)
            {
                maxLineLength = (int)((203 * lineLen) / (25.4f * charPitch));
            }
            else if (_printerSettings.PaperSize == PaperSizeEnum.Width58)
            {
                if (PrinterType == PrinterModel.CitizenCST2000)
                {
                    maxLineLength = fontTypeA ? 36 : 48;
                }
                else if (PrinterType == PrinterModel.CitizenPPU700)
                {
                    maxLineLength = fontTypeA ? 34 : 45;
                }
            }
            else if (_printerSettings.PaperSize == PaperSizeEnum.Width80)
            {
                maxLineLength = fontTypeA ? 48 : 64;
            }

            try
            {
                lock (_locker)
                {
                    return GetStatus(false);
                }
            }
            catch (Exception)
            {
                return PrinterStateEnum.InitError;
            }
        }

        protected override PrinterStateEnum PrintReceiptByFragmentsConcrete(List<PrintFragment> fragments)
        {
            lock (_locker)
            {
                try
                {
                    PrinterStateEnum state = GetStatus(true);
                    Thread.Sleep(20);
                    if (state == PrinterStateEnum.Regular || state == PrinterStateEnum.PaperNearEnd)
                    {
                        WritePort(Commands.Initialize);
                        WritePort(Commands.SelectRusCharacterTable);
                        WritePort(Commands.SetLeftMargin(leftMargin));

                        if (_printerSettings.PrintableAreaWidth != 0)
                        {
                            WritePort(Commands.SetPrintableArea(_printerSettings.PrintableAreaWidth));
                        }

                        WritePort(fontTypeA ? Commands.SelectNormalPrintMode : Commands.SelectSmallPrintMode);
                        WritePort(Commands.SetLineFeedWidth(Convert.ToByte(fontTypeA ? 50 : 36)));

                        foreach (PrintFragment fragment in fragments)
                        {
                            if (fragment.FragmentType == FragmentType.Separator)
                            {
                                fragment.FragmentText = new string(fragment.FragmentText[0], maxLineLength);
                            }

                            WritePort(Commands.SelectJustify(Convert.ToByte(fragment.Justify)));

                            if (fragment.attrApplied(FontAttributes.BarCode) && supportBarCode)
                            {
                                PrintBarCode(fragment.FragmentText, BarcodeTypeEnum.CODE128, fragment.Justify);
                                Thread.Sleep(10);
                            }
                            else
                            {
                                byte printMode = (byte)fragment.Attributes;

                                if (!fontTypeA)
                                {
                                    printMode |= 0x01;
                                }

                                WritePort(Commands.SelectPrintMode(printMode));
                                WritePort(encoding.GetBytes(fragment.FragmentText));
                                Thread.Sleep(10);
                            }
                        }


                        if (PrinterType == PrinterModel.CitizenPPU700)
                        {
                            WritePort(Commands.PrintAndFeedNLines(Convert.ToByte(_printerSettings.BottomEmptyLineCount)));
                        }
                        else if (PrinterType == PrinterModel.CitizenCST2000)
                        {
                            for (int i = 0; i < _printerSettings.BottomEmptyLineCount; i++)
                            {
                                WritePort(Commands.LF);
                            }
                        }
                        WritePort(Commands.CutPaper(partialCut));

                        return GetPaperStatus();
                    }

                    return state;
                }
                catch (Exception)
                {
                    return PrinterStateEnum.PrintError;
                }
            }
        }

        protected override PrinterStateEnum PrintReceipt54_QRCodeConcrete(List<PrintFragment> fragments,
            hardware.Common.QRCode.IQrData qrCode)
        {

            lock (_locker)
            {
                try
                {
                    PrinterStateEnum state = GetStatus(true);
                    Thread.Sleep(20);
                    if (state == PrinterStateEnum.Regular || state == PrinterStateEnum.PaperNearEnd)
                    {
                        WritePort(Commands.Initialize);
                        WritePort(Commands.SelectRusCharacterTable);
                        WritePort(Commands.SetLeftMargin(leftMargin));

                        if (_printerSettings.PrintableAreaWidth != 0)
                        {
                            WritePort(Commands.SetPrintableArea(_printerSettings.PrintableAreaWidth));
                        }

                        WritePort(fontTypeA ? Commands.SelectNormalPrintMode : Commands.SelectSmallPrintMode);
                        WritePort(Commands.SetLineFeedWidth(Convert.ToByte(fontTypeA ? 50 : 36)));

                        var tab = false;
                        int prev_length = 0;

                        if ((object)qrCode != null )
                        {
                            PrintQrCodeConcrete(qrCode);
                        }

                        foreach (PrintFragment fragment in fragments)
                        {
                            if (fragment.FragmentType == FragmentType.Separator)
                            {
                                fragment.FragmentText = new string(fragment.FragmentText[0], maxLineLength);
                            }

                            if (fragment.attrApplied(FontAttributes.BarCode) && supportBarCode)
                            {
                                
                                WritePort(Commands.SelectJustify(Convert.ToByte(fragment.Justify)));
                                PrintBarCode(fragment.FragmentText, BarcodeTypeEnum.CODE128, fragment.Justify);
                                Thread.Sleep(10);
                            }
                            else if (fragment.FragmentType == FragmentType.Space)
                            {
                                tab = true;
                            }
                            else
                            {
                                prev_length = PrintFragment(fragment, prev_length, tab);
                                tab = false;
                            }
                        }


                        if (PrinterType == PrinterModel.CitizenPPU700)
                        {
                            WritePort(Commands.PrintAndFeedNLines(Convert.ToByte(_printerSettings.BottomEmptyLineCount)));
                        }
                        else if (PrinterType == PrinterModel.CitizenCST2000)
                        {
                            for (int i = 0; i < _printerSettings.BottomEmptyLineCount; i++)
                            {
                                WritePort(Commands.LF);
                            }
                        }
                        WritePort(Commands.CutPaper(partialCut));

                        return GetPaperStatus();
                    }

                    return state;
                }
                catch (Exception)
                {
                    return PrinterStateEnum.PrintError;
                }
            }
        }
        #endregion

        private int PrintFragment(PrintFragment frag, int prev_length, bool tab = false)
        {

            var length = frag.FragmentText.Length;
            var test_length = frag.FragmentText.Length;
            var padding = 0;
            var doubleWide = ((byte)frag.Attributes & 0x20) == 0x20;

            if (doubleWide)
            {
                length *= 2;
                prev_length *= 2;
            }

            if (tab)
            {
                if (prev_length + length >= maxLineLength)
                {
                    padding = 1;
                }
                else
                {
                    padding = maxLineLength - prev_length - length;
                }

                if (doubleWide)
                {
                    padding /= 2;
                }
            }


            WritePort(Commands.SelectJustify(Convert.ToByte(frag.Justify)));

            byte printMode = (byte)frag.Attributes;

            if (!fontTypeA)
            {
                printMode |= 0x01;
            }

            WritePort(Commands.SelectPrintMode(printMode));


            //  PAD WITH TAB
            if (tab && padding > 0)
            {
                test_length = 0;
                var tabs = Enumerable.Repeat((byte)0x20, padding).ToArray();
                WritePort(tabs);
            }

            WritePort(encoding.GetBytes(frag.FragmentText));

            return test_length;
        }

        private void SetMergins()
        {

        }

        private PrinterStateEnum GetPaperStatus()
        {
            WritePort(Commands.PaperRollSensorStatus);
            byte[] answer = ReadPort();
            if (answer.Length != 1)
            {
                return PrinterStateEnum.UnitDisabled;
            }
            if ((answer[0] & 0b00001100) == 0x00)
            {
                return PrinterStateEnum.Regular;
            }
            return PrinterStateEnum.PaperNearEnd;
        }

        private PrinterStateEnum GetStatus(bool print)
        {
            DiscardPortBuffer();
            WritePort(Commands.StatusTransmission);
            byte[] answer = ReadPort();
            if (answer.Length != 1)
            {
                return PrinterStateEnum.UnitDisabled;
            }
            // Отказ
            if ((answer[0] & 0x04) != 0)
            {
                return PrinterStateEnum.HardwareError;
            }
            // Открытая крышка
            if ((answer[0] & 0x20) != 0)
            {
                return PrinterStateEnum.CowerOpened;
            }
            // Проблемы с бумагой
            if ((answer[0] & 0x40) != 0)
            {
                return print ? PrinterStateEnum.PrintError : PrinterStateEnum.NoPaper;
            }
            if (PrinterType == PrinterModel.CitizenCST2000)
            {
                return GetPaperStatus();
            }
            return PrinterStateEnum.Regular;
        }
    }


    static class Commands
    {
        internal static readonly byte[] TransmitPrinterId = { 0x1D, 0x49, 1 };
        internal static readonly byte[] TransmitPrinterFirmwareVersion = { 0x1D, 0x49, 65 };
        internal static readonly byte[] TransmitPrinterModel = { 0x1D, 0x49, 67 };
        internal static readonly byte[] Initialize = { 0x1B, 0x40 };
        internal static readonly byte[] CutsPaper = { 0x1B, 0x69 };
        internal static readonly byte[] LF = { 0x20, 0x0A };
        internal static readonly byte[] OfflineStatusTransmission = { 0x10, 0x04, 0x01 };
        internal static readonly byte[] StatusTransmission = { 0x10, 0x04, 0x02 };
        internal static readonly byte[] PaperRollSensorStatus = { 0x10, 0x04, 0x04 };
        internal static readonly byte[] SelectNormalPrintMode = { 0x1B, 0x21, 0x02 };
        internal static readonly byte[] SelectSmallPrintMode = { 0x1B, 0x21, 0x01 };
        internal static readonly byte[] PrintAndLineFeed = { 0x0A };
        internal static readonly byte[] SelectRusCharacterTable = { 0x1B, 0x74, 17 };
        internal static readonly byte[] SpecifyingLineFeedRate = { 0x1B, 0x32 };

        internal static byte[] SelectPrintMode(byte mode)
        {
            return new[] { (byte)0x1B, (byte)0x21, mode };
        }

        internal static byte[] SelectJustify(byte justify)
        {
            return new[] { (byte)0x1B, (byte)0x61, justify };
        }

        internal static byte[] LineFeed(int lines)
        {
            byte[] cmd = new byte[lines];
            for (int i = 0; i < lines; i++)
            {
                cmd[i] = 0x0A;
            }

            return cmd;
        }

        internal static byte[] SetLineFeedWidth(byte pitchValue)
        {
            return new[] { (byte)0x1B, (byte)0x33, pitchValue };
        }

        internal static byte[] PrintBarCodeWithSmallFont(bool printWithSmallFont)
        {
            return new[] { (byte)0x1D, (byte)0x68, (byte)(printWithSmallFont ? 0x00 : 0x01) };
        }

        internal static byte[] SetBarCodeHeight(byte height)
        {
            return new[] { (byte)0x1D, (byte)0x68, height };
        }

        internal static byte[] SetBarCodeWidth(byte width)
        {
            return new[] { (byte)0x1D, (byte)0x77, width };
        }

        internal static byte[] PrintAndFeedNLines(byte n)
        {
            return new[] { (byte)0x1B, (byte)0x64, n };
        }

        internal static byte[] SetLeftMargin(int margin)
        {
            margin *= 8;

            byte t1 = (byte)(margin / 256);
            byte t2 = (byte)(margin - (256 * t1));

            return new[] { (byte)0x1D, (byte)0x4C, t2, t1 };
        }

        internal static byte[] SetPrintableArea(int size)
        {
            size *= 8;

            byte t1 = (byte)(size / 256);
            byte t2 = (byte)(size - (256 * t1));

            return new[] { (byte)0x1D, (byte)0x57, t2, t1 };
        }

        internal static byte[] CutPaper(bool partial)
        {
            return new[] { (byte)0x1D, (byte)0x56, (byte)(partial ? 0x42 : 0x41), (byte)0x20, };
        }

        internal static byte[] PrintBarCodeInCode128TypeC(string barcode)
        {
            List<byte> data = new List<byte>();
            data.Add((byte)0x1D);
            data.Add((byte)'k');
            data.Add((byte)'I');
            data.Add((byte)((barcode.Length / 2) + 2));
            data.Add((byte)'{');
            data.Add((byte)'C');

            for (int i = 0; i < barcode.Length - 1; i += 2)
            {
                data.Add(Convert.ToByte(barcode.Substring(i, 2)));
            }

            return data.ToArray();
        }
    }


    public class PPU700 : CitizenPrinter
    {
        public override PrinterModel PrinterType
        {
            get
            {
                return PrinterModel.CitizenPPU700;
            }
        }

        public PPU700(string portName, PortSettings portSettings) : base(portName, portSettings)
        {
        }

        protected override PrinterStateEnum InitConcrete(PrinterSettings settings)
        {
            var ppu700Settings = settings as CitizenPPUSettings;


            if (ppu700Settings == null)
            {
                ThrowException(); // PrinterType must be CitizenPPU700
            }

            #region Font size

            CitizenPPUFontSize fontSize = ppu700Settings.FontSize;

            switch (fontSize)
            {
                case CitizenPPUFontSize.FontA:
                    charPitch = 12;
                    break;
                case CitizenPPUFontSize.FontB:
                    charPitch = 9;
                    break;
            }

            #endregion

            leftMargin = _printerSettings.LeftMargin;
            fontTypeA = ppu700Settings.FontSize == CitizenPPUFontSize.FontA;

            if (_printerSettings.PaperSize == PaperSizeEnum.Width58)
            {
                leftMargin += 21;
            }

            return base.InitConcrete(settings);
        }
    }


    public class CTS2000 : CitizenPrinter
    {
        public override PrinterModel PrinterType
        {
            get
            {
                return PrinterModel.CitizenCST2000;
            }
        }


        public CTS2000(string portName, PortSettings portSettings) : base(portName, portSettings)
        {
        }

        protected override PrinterStateEnum InitConcrete(PrinterSettings settings)
        {
            var ctsSettings = settings as CitizenCTSSettings;


            if (ctsSettings == null)
            {
                ThrowException(); // PrinterType must be CitizenCTS
            }

            #region Font size

            CitizenCTSFontSize fontSize = ctsSettings.FontSize;

            switch (fontSize)
            {
                case CitizenCTSFontSize.FontA:
                    charPitch = 12;
                    break;
                case CitizenCTSFontSize.FontB:
                    charPitch = 9;
                    break;
            }

            #endregion

            leftMargin = _printerSettings.LeftMargin;
            fontTypeA = ctsSettings.FontSize == CitizenCTSFontSize.FontA;
            partialCut = ctsSettings.PartialCut;

            return base.InitConcrete(settings);
        }
    }

    #endregion
}
