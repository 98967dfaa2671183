using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using hardware.Common;
using hardware.Common.Printers;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Fonts;
using hardware.Common.Printers.Settings;
using hardware.Common.PortSettings;
using hardware.Common.Enums;
using System.Threading;
using hardware.Common.Printers.Settings.Concrete.Types;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.QRCode;

namespace Star
{
    public class StarEscPos : BasePrinter, IPrinter
    {
        private StarSettings starSettings => (StarSettings) _printerSettings;

        private static object _locker = new object();
        private Encoding encoding = Encoding.GetEncoding(866);

        private int linesToFeed = 3;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="portName">Имя порта принтера</param>
        /// <param name="portSettings">Настройки порта принтера</param>
        public StarEscPos(string portName, PortSettings portSettings)
            : base()
        {
            portSettings.Encoding = encoding;
            CreateOpenedPort(portName, portSettings);
            supportBarCode = true;
        }

        /// <summary>
        /// Тип УПП
        /// </summary>
        public override PrinterModel PrinterType => PrinterModel.StarEscPos;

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
                    return PrinterStateEnum.UnitDisabled;
                }
            }
        }

        public override bool SupportQRCodePrint => true;

        protected void PrintQrCodeConcrete(IQrData qrCode)
        {
            var cmd = new byte[] { 29, 118, 48, 3, (byte)0, (byte)0, (byte)0, (byte)0 };
            cmd[4] = (byte)(qrCode.Width & 0xff);
            cmd[5] = (byte)((qrCode.Width >> 8) & 0xff);
            cmd[6] = (byte)(qrCode.Height & 0xff);
            cmd[7] = (byte)((qrCode.Height >> 8) & 0xff);
            WritePort(cmd);
            int q = 0, qq = qrCode.QrData.Length, qqq;
            while (q < qq)
            {
                qqq = q + 512 < qq ? 512 : qq - q;
                WritePort(((IEnumerable<byte>)qrCode.QrData).Skip(q).Take(qqq).ToArray());
                q += 512;
                Thread.Sleep(10);
            }
        }

        protected override PrinterStateEnum PrintConcrete(string receipt)
        {
            lock (_locker)
            {
                try
                {
                    var status = GetStatus(true);
                    if (status == PrinterStateEnum.Regular || status == PrinterStateEnum.PaperNearEnd)
                    {
                        WritePort(PosCommands.Initialize);
                        Thread.Sleep(100);
                        WritePort(PosCommands.SetwindowsCyrillicCodePage);
                        SetPrintMode();
                        SetMargins();
                        WritePort(encoding.GetBytes(receipt));
                        Thread.Sleep(50);
                        if (_printerSettings.BottomEmptyLineCount > 0)
                            WritePort(PosCommands.FeedNLines((byte)_printerSettings.BottomEmptyLineCount));
                        WritePort(PosCommands.CutCommands(starSettings.PartialCut));
                    }                    
                    return status;
                }
                catch (Exception ex)
                {
                    return PrinterStateEnum.UnknownError;
                }
            }           
        }

        private void SetMargins()
        {
            //Для 58 бумаги есть особенности - нельзя задать отступы и ширину печати в сумме больше чем 52 символа.
            if (_printerSettings.PaperSize == PaperSizeEnum.Width58 && ((_printerSettings.LeftMargin + _printerSettings.PrintableAreaWidth) > 52 ||
                _printerSettings.PrintableAreaWidth == 0))
            {
                WritePort(PosCommands.SetLeftMargin(_printerSettings.LeftMargin));
                WritePort(PosCommands.SetPrintableArea(52));
            }
            else
            {
                WritePort(PosCommands.SetLeftMargin(_printerSettings.LeftMargin));
                if (_printerSettings.PrintableAreaWidth > 0)
                    WritePort(PosCommands.SetPrintableArea(_printerSettings.LeftMargin +
                        _printerSettings.PrintableAreaWidth));                
            }
        }

        private void SetPrintMode()
        {
            if (starSettings.FontSize == StarFontSize.FontA)
            {
                WritePort(PosCommands.SetFontTypeA);
                WritePort(PosCommands.SetLineSpacing(26));
            }
            else if (starSettings.FontSize == StarFontSize.FontB)
            {
                WritePort(PosCommands.SetFontTypeB);
                WritePort(PosCommands.SetLineSpacing(20));
            }            
        }

        protected override PrinterStateEnum PrintReceiptByFragmentsConcrete(List<PrintFragment> fragments)
        {
            lock (_locker)
            {
                try
                {
                    var status = GetStatus(true);
                    if (status == PrinterStateEnum.Regular || status == PrinterStateEnum.PaperNearEnd)
                    {
                        WritePort(PosCommands.Initialize);
                        Thread.Sleep(100);
                        WritePort(PosCommands.SetwindowsCyrillicCodePage);
                        SetPrintMode();
                        SetMargins();
                        int prev_length = 0;
                        bool fragment_with_tab = false;
                        foreach (var f in fragments)
                        {
                            //если delimiter - повторяем его первый символ до конца строки
                            if (f.FragmentType == FragmentType.Separator)
                                f.FragmentText = new string(f.FragmentText[0], maxLineLength);

                            if (f.attrApplied(FontAttributes.BarCode) && supportBarCode)
                            {
                                WritePort(PosCommands.SelectJustify((byte)f.Justify));
                                PrintBarCode(f.FragmentText, BarcodeTypeEnum.CODE128, f.Justify);
                                Thread.Sleep(10);
                            }                                
                            else
                            {
                                if (f.FragmentType == FragmentType.Space)
                                {
                                    fragment_with_tab = true;
                                    continue;
                                }
                                prev_length = PrintFragment(f, prev_length, fragment_with_tab);
                                fragment_with_tab = false;
                                Thread.Sleep(10);
                            }                                
                        }
                        if (_printerSettings.BottomEmptyLineCount > 0)
                            WritePort(PosCommands.FeedNLines((byte)_printerSettings.BottomEmptyLineCount));
                        WritePort(PosCommands.CutCommands(starSettings.PartialCut));
                    }
                    return status;                    
                }
                catch (Exception ex)
                {
                    return PrinterStateEnum.UnknownError;
                }
            }
        }

        protected override PrinterStateEnum PrintReceipt54_QRCodeConcrete(List<PrintFragment> fragments, IQrData qrCode)
        {
            lock (_locker)
            {
                try
                {
                    var status = GetStatus(true);
                    if (status == PrinterStateEnum.Regular || status == PrinterStateEnum.PaperNearEnd)
                    {
                        WritePort(PosCommands.Initialize);
                        Thread.Sleep(100);
                        WritePort(PosCommands.SetwindowsCyrillicCodePage);
                        SetPrintMode();
                        SetMargins();
                        int prev_length = 0;
                        bool fragment_with_tab = false;
                        foreach (var f in fragments)
                        {
                            //если delimiter - повторяем его первый символ до конца строки
                            if (f.FragmentType == FragmentType.Separator)
                                f.FragmentText = new string(f.FragmentText[0], maxLineLength);

                            if (f.attrApplied(FontAttributes.BarCode) && supportBarCode)
                            {
                                WritePort(PosCommands.SelectJustify((byte)f.Justify));
                                PrintBarCode(f.FragmentText, BarcodeTypeEnum.CODE128, f.Justify);
                                Thread.Sleep(10);
                            }
                            else
                            {
                                if (f.FragmentType == FragmentType.Space)
                                {
                                    fragment_with_tab = true;
                                    continue;
                                }
                                prev_length = PrintFragment(f, prev_length, fragment_with_tab);
                                fragment_with_tab = false;
                            }
                        }
                        if (qrCode != null) PrintQrCodeConcrete(qrCode);
                        if (_printerSettings.BottomEmptyLineCount > 0)
                            WritePort(PosCommands.FeedNLines((byte)_printerSettings.BottomEmptyLineCount));
                        WritePort(PosCommands.CutCommands(starSettings.PartialCut));
                    }
                    return status;
                }
                catch (Exception ex)
                {
                    return PrinterStateEnum.UnknownError;
                }
            }
        }

        private int PrintFragment(PrintFragment frag, int prev_length, bool tab = false)
        {
            int length_requared = frag.FragmentText.Length;
            int actual_length = frag.FragmentText.Length;
            int addSymbols = 0;
            var DoubleWidth = (frag.Attributes & FontAttributes.DoubleWidth) == FontAttributes.DoubleWidth;
            if (DoubleWidth)
            {
                length_requared *= 2;
                prev_length *= 2;
            }
            if (tab)
            {
                if (prev_length + length_requared >= maxLineLength)
                    addSymbols = 1;
                else
                    addSymbols = maxLineLength - prev_length - length_requared;
                if (DoubleWidth) addSymbols /= 2;
            }

            WritePort(PosCommands.SelectJustify((byte)frag.Justify));
            byte attr = (byte)frag.Attributes;
            if (starSettings.FontSize == StarFontSize.FontB)
                attr |= 1;
            WritePort(PosCommands.SelectPrintMode(attr));
            if (tab && addSymbols > 0)
            {
                actual_length = 0;
                byte[] fill = Enumerable.Repeat((byte)0x20, addSymbols).ToArray();
                WritePort(fill);
            }
            WritePort(encoding.GetBytes(frag.FragmentText));
            return actual_length;            
        }

        /// <summary>
        /// Метод отвечающий за выполнение основной команды инициализации принтера
        /// </summary>
        /// <param name="settings">настройки принтера</param>
        /// <returns>Ответ принтера</returns>
        protected override PrinterStateEnum InitConcrete(PrinterSettings settings)
        {
            if (starSettings == null)
                ThrowException();

            if (starSettings.FontSize == StarFontSize.FontB)
                charPitch = 9;

            int paperWidth = _printerSettings.PaperSize == PaperSizeEnum.Width80 ? 74 : 54;

            if (_printerSettings.LeftMargin > 0)
                paperWidth -= _printerSettings.LeftMargin;

            if (_printerSettings.PrintableAreaWidth > 0 && _printerSettings.PrintableAreaWidth < paperWidth)
                paperWidth = _printerSettings.PrintableAreaWidth;

            if (_printerSettings.PrintableAreaWidth > 0 || _printerSettings.LeftMargin > 0)
                maxLineLength = (int)(203 * paperWidth / (25.4f * charPitch));
            else if (_printerSettings.PaperSize == PaperSizeEnum.Width58)
                maxLineLength = starSettings.FontSize == StarFontSize.FontA ? 36 : 48;
            else if (_printerSettings.PaperSize == PaperSizeEnum.Width80)
                maxLineLength = starSettings.FontSize == StarFontSize.FontA ? 42 : 56;

            try
            {
                return GetStatus(false);
            }
            catch (Exception)
            {
                return PrinterStateEnum.UnitDisabled;
            }           
        }


        /// <summary>
        /// Получение статуса бумаги у принтера
        /// </summary>
        /// <returns></returns>
        private PrinterStateEnum GetPaperStatus()
        {
            WritePort(PosCommands.GetPaperRollSensorStatus);
            var response = ReadPort();
            if (response.Length != 1)
                return PrinterStateEnum.UnitDisabled;           
            if ((response[0] & 0xc) == 0)
                return PrinterStateEnum.Regular;  
            return PrinterStateEnum.PaperNearEnd;
        }

        /// <summary>
        /// Метод для запроса состояния принтера
        /// </summary>
        /// <returns></returns>
        private PrinterStateEnum GetStatus(bool print)
        {
            DiscardPortBuffer();
            WritePort(PosCommands.StatusTransmission);
            var response = ReadPort();
            if (response.Length != 1)
                return PrinterStateEnum.UnitDisabled;
            if ((response[0] & 0x4) != 0)
                return PrinterStateEnum.CowerOpened;            
            if ((response[0] & 0x20) != 0)
                return PrinterStateEnum.NoPaper;
            if ((response[0] & 0x40) != 0)
            {
                if (print)
                    return PrinterStateEnum.UnknownError;
                return PrinterStateEnum.UnitDisabled;
            }                
            return GetPaperStatus();
        }              
    }
}
