using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers;
using hardware.Common.Printers.Fonts;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.Printers.Settings.Concrete.Types;
using hardware.Common.QRCode;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Star
{
    public class StarTSP700 : BasePrinter, IPrinter, IDisposable
    {
        private static readonly object _locker = new object();
        private bool _initialized;
        private StarSettings starSettings => (StarSettings)_printerSettings;
        public override PrinterModel PrinterType => PrinterModel.Star;

        private Encoding encoding = Encoding.GetEncoding(1251);
        private int linesToFeed = 3;

        public StarTSP700(string portName, PortSettings portSettings)
        {
            portSettings.Encoding = encoding;
            CreateOpenedPort(portName, portSettings);
        }

        public override PrinterStateEnum GetStatus()
        {
            PrinterStateEnum state;
            lock (_locker)
            {
                try
                {
                    state = GetStatus(false);
                }
                catch (Exception ex)
                {
                    state = PrinterStateEnum.UnknownError;
                }
            }
            return state;
        }

        private PrinterStateEnum GetStatus(bool print)
        {
            WritePort(Commands.GetENQStatus);
            var readENQ = ReadPort();
            if (readENQ.Length != 1)
            {
                return PrinterStateEnum.UnitDisabled;
            }
            if ((readENQ[0] & (byte)0x08) != 0)
            {
                return PrinterStateEnum.NoPaper;
            }
            if ((readENQ[0] & (byte)0x04) != 0 || (readENQ[0] & (byte)0x04) != 0)
            {
                if (print)
                {
                    return PrinterStateEnum.PrintError;
                }
                else
                {
                    return PrinterStateEnum.Busy;
                }
            }

            WritePort(Commands.GetEOTStatus);
            var readEOT = ReadPort();
            if ((readEOT[0] & (byte)0x04) != 0)
            {
                return PrinterStateEnum.Regular;
            }
            if ((readEOT[0] & (byte)0x08) == 0)
            {
                return PrinterStateEnum.Regular;
            }

            return PrinterStateEnum.NoPaper;
        }

        protected override PrinterStateEnum PrintConcrete(string msg)
        {
            PrinterStateEnum resultState;
            lock (_locker)
            {
                try
                {
                    resultState = GetStatus(true);
                    if (resultState == PrinterStateEnum.Regular || resultState == PrinterStateEnum.PaperNearEnd)
                    {
                        WritePort(Commands.Init);
                        Thread.Sleep(200);

                        WritePort(Commands.SetwindowsCyrillicCodePage);

                        WritePort(Commands.SetPrintDensity);

                        WritePort(BuildCommand("i00"));
                        WritePort(Commands.SetRightPitch0);

                        SetPrintMode();

                        SetMargins();

                        WritePort(encoding.GetBytes(msg));
                        Thread.Sleep(300);

                        WritePort(Commands.LinesToFeed((byte)linesToFeed));
                        WritePort(Commands.CutPaper(starSettings.PartialCut));
                    }
                }
                catch (Exception ex)
                {
                    resultState = PrinterStateEnum.PrintError;
                }
            }
            return resultState;
        }

        private void SetMargins()
        {
            if (_printerSettings.PaperSize == PaperSizeEnum.Width58)
            {
                if ((_printerSettings.LeftMargin + _printerSettings.PrintableAreaWidth) > 54 || _printerSettings.PrintableAreaWidth == 0)
                {
                    WritePort(Commands.SetLeftMargin_V1(_printerSettings.LeftMargin, charPitch));
                    WritePort(Commands.SetPrintableArea_V1(54, charPitch));
                    return; //если сдвиг + заполняемая область > ширины области или она нулевая, применяем ширину 58mm
                }
            }
            WritePort(Commands.SetLeftMargin_V1(_printerSettings.LeftMargin, charPitch));
            WritePort(Commands.SetPrintableArea_V1(_printerSettings.LeftMargin + _printerSettings.PrintableAreaWidth, charPitch));
        }

        private void SetPrintMode()
        {
            if (starSettings.FontSize == StarFontSize.FontA)
            {
                WritePort(Commands.SetCharacterFontA);
                WritePort(Commands.GetLineSpacing(true));
            }
            else if (starSettings.FontSize == StarFontSize.FontB)
            {
                WritePort(Commands.SetCharacterFontB);
                WritePort(Commands.GetLineSpacing(true));
            }
        }
       

        protected override PrinterStateEnum InitConcrete(PrinterSettings settings)
        {
            if (starSettings is null)
            {
                ThrowException();
            }
            if (starSettings.FontSize == StarFontSize.FontB)
            {
                charPitch = 9;
            }

            int maxWidth = _printerSettings.PaperSize == PaperSizeEnum.Width80 ? 74 : 54;
            if (_printerSettings.LeftMargin > 0)//если сдвиг область печати уменьшается
            {
                maxWidth -= _printerSettings.LeftMargin;
            }
            if (_printerSettings.PrintableAreaWidth > 0 && _printerSettings.PrintableAreaWidth < maxWidth)//если задана область печати < макс.обл. печати
            {
                maxWidth = _printerSettings.PrintableAreaWidth;
            }

            if (_printerSettings.PrintableAreaWidth > 0 || _printerSettings.LeftMargin > 0)//если задать сдвиг или область печати, рассчитаем макс кол-во курсоров
            {
                maxLineLength = (int)((203 * maxWidth) / (25.4f * charPitch));
            }
            else if (starSettings.PaperSize == PaperSizeEnum.Width58)
            {
                maxLineLength = starSettings.FontSize == StarFontSize.FontA ? 36 : 48;
            }
            else if (starSettings.PaperSize == PaperSizeEnum.Width80)
            {
                maxLineLength = starSettings.FontSize == StarFontSize.FontA ? 48 : 64;
            }

            if (_printerSettings.BottomEmptyLineCount > 0)
            {
                linesToFeed = _printerSettings.BottomEmptyLineCount + 2;
            }
            PrinterStateEnum state;
            try
            {
                state = GetStatus(false);
                switch (state)
                {
                    case PrinterStateEnum.Regular:
                    case PrinterStateEnum.NoPaper:
                    case PrinterStateEnum.PaperNearEnd:
                        CyrylicCodePage();
                        break;
                }
                _initialized = true;
                return state;
            }
            catch (Exception ex)
            {
                return PrinterStateEnum.Busy;
            }
        }

        protected override PrinterStateEnum PrintReceiptByFragmentsConcrete(List<PrintFragment> fragments)
        {
            PrinterStateEnum resultState;
            lock (_locker)
            {
                try
                {
                    resultState = GetStatus(true);
                    if (resultState == PrinterStateEnum.Regular || resultState == PrinterStateEnum.PaperNearEnd)
                    {
                        WritePort(Commands.Init);
                        Thread.Sleep(200);

                        WritePort(Commands.SetwindowsCyrillicCodePage);

                        WritePort(Commands.SetPrintDensity);

                        WritePort(Commands.SetRightPitch0);

                        SetPrintMode();

                        SetMargins();

                        PrintJustify justifyApplied = PrintJustify.Left;

                        foreach (var fragment in fragments)
                        {
                            if (fragment.FragmentType == FragmentType.Separator)//если разделитель, то заносим его на полную длину строки
                            {
                                fragment.FragmentText = new string(fragment.FragmentText[0], maxLineLength);
                            }
                            bool heightApplied = (fragment.Attributes & FontAttributes.DoubleHeight) > 0;
                            bool widthApplied = (fragment.Attributes & FontAttributes.DoubleWidth) > 0;

                            if (fragment.Justify != PrintJustify.Left)
                            {
                                justifyApplied = fragment.Justify;
                                WritePort(Commands.SelectJustify((byte)fragment.Justify));
                            }

                            WritePort(Commands.GetHeightAndWidthCommand(heightApplied, widthApplied));

                            if (heightApplied || widthApplied)
                            {
                                WritePort(encoding.GetBytes(fragment.FragmentText));
                            }
                            else
                            {
                                if ((fragment.Attributes & FontAttributes.Bold) > 0)
                                {
                                    WritePort(Commands.BoldEnable);
                                }

                                if ((fragment.Attributes & FontAttributes.Underline) > 0)
                                {
                                    WritePort(Commands.UnderlineEnable);
                                }

                                WritePort(encoding.GetBytes(fragment.FragmentText));

                                if ((fragment.Attributes & FontAttributes.Bold) > 0)
                                {
                                    WritePort(Commands.BoldDisable);
                                }

                                if ((fragment.Attributes & FontAttributes.Underline) > 0)
                                {
                                    WritePort(Commands.UnderlineDisable);
                                }

                                if (fragment.FragmentType == FragmentType.QR_CODE_MODEL && justifyApplied != PrintJustify.Left)
                                {
                                    justifyApplied = PrintJustify.Left;
                                    WritePort(Commands.SelectJustify((byte)justifyApplied));
                                }

                            }
                        }
                        Thread.Sleep(50);

                        WritePort(Commands.LinesToFeed((byte)linesToFeed));
                        WritePort(Commands.CutPaper(starSettings.PartialCut));
                    }
                }
                catch (Exception ex)
                {
                    resultState = PrinterStateEnum.PrintError;
                }
            }
            return resultState;
        }

        protected override void PrintPart(string value)
        {
            WritePort(Commands.SetPrintDensity);
            WritePort(BuildCommand("i00"));
            WritePort(Commands.SetRightPitch0);
            WritePort(encoding.GetBytes(value));
            Thread.Sleep(300);
        }

        public override void CutPaper()
        {
            WritePort(BuildCommand("I"));
            Thread.Sleep(300);
            WritePort(BuildCommand("d0"));
        }

        private byte[] BuildCommand(string parms)
        {
            byte[] tmp = ConvertString(parms);
            byte[] cmd = new byte[tmp.Length + 3];
            Array.Copy(tmp, 0, cmd, 1, tmp.Length);
            cmd[0] = 0x1B;
            cmd[cmd.Length - 2] = 0x0A;
            cmd[cmd.Length - 1] = 0x0;
            return cmd;
        }

        private void CyrylicCodePage()
        {
            WritePort(Commands.SetwindowsCyrillicCodePage);
        }

        protected override byte[] ConvertString(string original)
        {
            return encoding.GetBytes(original);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseSerialPort();
            }
            base.Dispose(disposing);
        }

        PrinterStateEnum IPrinter.Initialize(PrinterSettings n)
        {
            return base.Initialize(n);
        }
        PrinterStateEnum IPrinter.PrintReceipt(string n)
        {
            return base.PrintReceipt(n);
        }
        PrinterStateEnum IPrinter.PrintReceiptByFragments(List<PrintFragment> n)
        {
            return base.PrintReceiptByFragments(n);
        }

        PrinterStateEnum IPrinter.PrintReceiptByFragments(List<PrintFragment> n, IQrData r)
        {
            return base.PrintReceiptByFragments(n, r);
        }

        string IPrinter.PrinterName => base.PrinterName;

    }
}
