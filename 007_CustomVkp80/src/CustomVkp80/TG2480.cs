using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using hardware.Common.Enums;
using hardware.Common.Printers;
using hardware.Common.Printers.Fonts;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.Printers.Settings.Concrete.Types;
using hardware.Common.QRCode;
using hardware.Common.PortSettings;

namespace CustomVkp80
{
    public class TG2480 : BasePrinter, IPrinter, IDisposable
    {
        private bool _initialized;
        private int leftMargin;

        #region Constructors

        public TG2480(string portName, PortSettings portSettings)
        {
            portSettings.Encoding = encoding;
            CreateOpenedPort(portName, portSettings);
            supportBarCode = true;
        }

        #endregion

        #region IPrinter Members

        public override PrinterStateEnum GetStatus()
        {
            PrinterStateEnum status;
            lock (_locker)
            {
                try
                {
                    status = GetTotalStatus();
                }
                catch
                {
                    status = PrinterStateEnum.UnitDisabled;
                }
            }

            return status;
        }

        public override bool SupportQRCodePrint
        {
            get { return true; }
        }

        protected void PrintQrCodeConcrete(IQrData qrCode)
        {
            var enter = new byte[] {13, 10};
            var position = Commands.SetAbsolutePosition(22);
            var header = new byte[] {27, 42, 0, 12, 0};
            header[3] = (byte) qrCode.Width;
            WritePort(Commands.SmallLineSpacing);
            for (var i = 0; i < qrCode.Height; i++)
            {
                WritePort(position);
                WritePort(header);
                WritePort(qrCode.QrData.Skip(i*qrCode.Width).Take(qrCode.Width).ToArray());
                WritePort(enter);
            }

            WaitWhilePrinted(2000);
        }

        protected override PrinterStateEnum PrintConcrete(string receipt)
        {
            lock (_locker)
            {
                try
                {
                    var leftMargin = _printerSettings.LeftMargin;
                    var status = GetTotalStatus();
                    Thread.Sleep(20);
                    if (status == PrinterStateEnum.Regular || status == PrinterStateEnum.PaperNearEnd)
                    {
                        WritePort(Commands.Initialize);
                        Thread.Sleep(300);

                        SetCodeTable(17);

                        SetPrintMode();
                        if (leftMargin > 0)
                        {
                            WritePort(Commands.SetLeftMargin(leftMargin));
                        }

                        if (_printerSettings.PrintableAreaWidth != 0)
                        {
                            WritePort(Commands.SetPrintableArea(_printerSettings.PrintableAreaWidth));
                        }

                        var buff = encoding.GetBytes(receipt.Replace("\r", string.Empty));
                        DoCommand(buff);

                        if (_printerSettings.BottomEmptyLineCount > 0)
                        {
                            WritePort(Commands.PrintAndFeedNLines((byte) _printerSettings.BottomEmptyLineCount));
                        }

                        WritePort(Commands.CutsPaper);
                        Thread.Sleep(100);
                        WritePort(Commands.Dispense);
                        Thread.Sleep(100);
                        WaitWhilePrinted(2000);
                        return GetTotalStatus();
                    }

                    return status;
                }
                catch (Exception)
                {
                    return PrinterStateEnum.PrintError;
                }
            }
        }

        protected override PrinterStateEnum InitConcrete(PrinterSettings settings)
        {
            if (tgSettings == null)
            {
                ThrowException();
            }

            leftMargin = _printerSettings.LeftMargin;
            var maxUsingLineWidth = 76 - leftMargin;

            var fontSize = tgSettings.FontSize;
            if (fontSize == CustomTG2480FontSize.FontA)
            {
                charPitch = 15;
            }
            else if (fontSize == CustomTG2480FontSize.FontB)
            {
                charPitch = 20;
            }

            if (_printerSettings.PrintableAreaWidth < (int) maxUsingLineWidth)
            {
                maxUsingLineWidth = (int) _printerSettings.PrintableAreaWidth;
            }

            if (_printerSettings.LeftMargin > 0 || _printerSettings.PrintableAreaWidth > 0)
            {
                maxLineLength = (int) ((203*maxUsingLineWidth)/(25.4f*charPitch));
            }
            else
            {
                if (fontSize == CustomTG2480FontSize.FontA)
                {
                    maxLineLength = 42;
                }
                else if (fontSize == CustomTG2480FontSize.FontB)
                {
                    maxLineLength = 56;
                }
            }

            lock (_locker)
            {
                try
                {
                    var status = GetTotalStatus();
                    Thread.Sleep(20);
                    if (status == PrinterStateEnum.Regular)
                    {
                        WritePort(Commands.Initialize);
                        Thread.Sleep(200);
                    }

                    //5.4.9. После восстановления опрашиваем ПТК о прошивке.
                    try
                    {
                        softVersion = GetPrinterRomVersion();
                    }
                    catch (Exception)
                    {
                        status = PrinterStateEnum.UnitDisabled;
                        return status;
                    }

                    _initialized = true;
                    return status;
                }
                catch (Exception)
                {
                    return PrinterStateEnum.InitError;
                }
            }
        }

        protected override PrinterStateEnum PrintReceiptByFragmentsConcrete(List<PrintFragment> fragments)
        {
            lock (_locker)
            {
                try
                {
                    var status = GetTotalStatus();
                    Thread.Sleep(20);
                    if (status == PrinterStateEnum.Regular || status == PrinterStateEnum.PaperNearEnd)
                    {
                        WritePort(Commands.Initialize);
                        Thread.Sleep(100);

                        SetCodeTable(17);

                        SetPrintMode();

                        var curPos = 0;
                        bool tab = false;
                        foreach (var frag in fragments)
                        {
                            if (frag.FragmentType == FragmentType.Space)
                            {
                                tab = true;
                                continue;
                            }
                            if (frag.attrApplied(FontAttributes.BarCode) && supportBarCode)
                            {
                                WritePort(Commands.SelectJustify((byte)frag.Justify));
                                PrintBarCode(frag.FragmentText, BarcodeTypeEnum.CODE128, frag.Justify);
                                Thread.Sleep(10);
                                continue;
                            }

                            curPos = PrintFragment(frag, curPos, tab);
                            tab = false;
                        }

                        if (_printerSettings.BottomEmptyLineCount > 0)
                        {
                            WritePort(Commands.PrintAndFeedNLines((byte) _printerSettings.BottomEmptyLineCount));
                        }

                        WritePort(Commands.CutsPaper);
                        Thread.Sleep(100);
                        WritePort(Commands.Dispense);
                        Thread.Sleep(100);
                        WaitWhilePrinted(2000);
                        return GetTotalStatus();
                    }

                    return status;
                }
                catch (Exception)
                {
                    return PrinterStateEnum.PrintError;
                }
            }
        }

        protected override PrinterStateEnum PrintReceipt54_QRCodeConcrete(List<PrintFragment> fragments, IQrData qrCode)
        {
            lock (_locker)
            {
                try
                {
                    var status = GetTotalStatus();
                    Thread.Sleep(20);
                    if (status == PrinterStateEnum.Regular || status == PrinterStateEnum.PaperNearEnd)
                    {
                        WritePort(Commands.Initialize);
                        Thread.Sleep(100);

                        SetCodeTable(17);

                        SetPrintMode();

                        var curPos = 0;
                        bool tab = false;
                        foreach (var frag in fragments)
                        {
                            if (frag.FragmentType == FragmentType.Space)
                            {
                                tab = true;
                                continue;
                            }
                            if (frag.attrApplied(FontAttributes.BarCode) && supportBarCode)
                            {
                                WritePort(Commands.SelectJustify((byte)frag.Justify));
                                PrintBarCode(frag.FragmentText, BarcodeTypeEnum.CODE128, frag.Justify);
                                Thread.Sleep(10);
                                continue;
                            }

                            curPos = PrintFragment(frag, curPos, tab);
                            tab = false;
                        }

                        if (qrCode != null)
                        {
                            PrintQrCodeConcrete(qrCode);
                        }

                        if (_printerSettings.BottomEmptyLineCount > 0)
                        {
                            WritePort(Commands.PrintAndFeedNLines((byte) _printerSettings.BottomEmptyLineCount));
                        }

                        WritePort(Commands.CutsPaper);
                        Thread.Sleep(100);
                        WritePort(Commands.Dispense);
                        Thread.Sleep(100);
                        return GetTotalStatus();
                    }

                    return status;
                }
                catch (Exception)
                {
                    return PrinterStateEnum.PrintError;
                }
            }
        }

        #endregion

        #region Fields

        private static readonly object _locker = new object(); // синхронизатор для доступа к порту

        #endregion

        #region Properties

        private CustomTG2480Settings tgSettings
        {
            get { return (CustomTG2480Settings) _printerSettings; }
        }

        #endregion

        #region Methods

        private void SetPrintMode()
        {
            if (tgSettings.FontSize == CustomTG2480FontSize.FontA)
            {
                SetPrintMode(Commands.SelectFontA);
                WritePort(Commands.SetLineFeedWidth(50));
            }
            else if (tgSettings.FontSize == CustomTG2480FontSize.FontB)
            {
                SetPrintMode(Commands.SelectFontB);
                WritePort(Commands.SetLineFeedWidth(50));
            }
        }

        private int PrintFragment(PrintFragment frag, int currentPos, bool tab = false)
        {
            if (frag.FragmentType == FragmentType.Separator)
            {
                frag.FragmentText = new string(frag.FragmentText[0], maxLineLength);
            }

            var buff = encoding.GetBytes(frag.FragmentText.Replace("\r", string.Empty));
            var length = buff.Length;

            if (frag.FragmentType == FragmentType.Enter)
            {
                WritePort(buff);
                Thread.Sleep(10);
                return 0;
            }

            WritePort(Commands.SelectJustify((byte) frag.Justify));
            var attrs = (byte) frag.Attributes;

            if (tgSettings.FontSize == CustomTG2480FontSize.FontB)
            {
                attrs |= 1;
            }

            WritePort(Commands.SelectPrintMode(attrs));

            // Если строчка новая, то печатаем ее
            if (currentPos == 0)
            {
                SetMargins();
                WritePort(buff);
                Thread.Sleep(10);
                return buff.Length;
            }
            // Иначе определяем сколько из нее напечатать на текущей строчке
            var printLength = 0;
            

            if (currentPos + length > maxLineLength)
            {
                printLength = maxLineLength - currentPos;
                base.WritePort(buff.Take(printLength).ToArray());
                base.WritePort(Commands.PrintAndLineFeed);
            }
            else if (tab)
            {
                var tabLength = 0;
                if (frag.Justify == PrintJustify.Center)
                {
                    tabLength = (maxLineLength - (currentPos + length) * 2) / 2;
                }
                else
                {
                    tabLength = maxLineLength - currentPos - length;
                }
                
                var bytes = Enumerable.Repeat((byte) 0x20, tabLength).ToArray();
                if (bytes.Length > 0)
                {
                    base.WritePort(bytes);
                }

                base.WritePort(buff);
                return 0;
            }
            // Теперь напечатаем то, что осталось
            SetMargins();
            base.WritePort(buff.Skip(printLength).Take(length - printLength).ToArray());
            Thread.Sleep(10);
            return length - printLength; // возвращаем позицию, до которой напечатали
        }

        private void SetMargins()
        {
            if (leftMargin > 0)
            {
                WritePort(Commands.SetLeftMargin((int) leftMargin));
            }

            if (_printerSettings.PrintableAreaWidth != 0)
            {
                WritePort(Commands.SetPrintableArea((int) _printerSettings.PrintableAreaWidth));
            }
        }

        private void SetFragmentMode(FontAttributes attributes)
        {
            WritePort(Commands.SelectPrintMode((byte) attributes));
        }

        private void DoCommand(byte[] data)
        {
            WritePort(data);
            Thread.Sleep(100);
        }

        private void DoCommand(byte[] data, int timeout)
        {
            WritePort(data);
            Thread.Sleep(timeout);
        }

        /// <summary>
        /// Ждет процесса печати не дольше чем maxTimeout
        /// </summary>
        /// <param name="maxTimeout">Максимальное время ожидания, мс</param>
        private void WaitWhilePrinted(int maxTimeout)
        {
            WritePort(Commands.PrintStatus);
            Thread.Sleep(100);

            // выполняем опрос статуса печати
            var status = ReadPort();
            var curTime = DateTime.Now;
            while ((status[0] & (byte) 0x04) != 0 && (DateTime.Now - curTime).TotalMilliseconds < maxTimeout)
            {
                WritePort(Commands.PrintStatus);
                Thread.Sleep(100);
                status = ReadPort();
            }
        }

        /// <summary>
        /// Устанавливает текущую кодовую таблицу
        /// </summary>
        /// <param name="langCode">Код языка</param>
        private void SetCodeTable(int langCode)
        {
            WritePort(Commands.SetLangCodeKit(langCode));
            Thread.Sleep(50);
        }

        /// <summary>
        /// Устанавливает выбранный шрифт печати
        /// </summary>
        /// <param name="printMode">Режим печати</param>
        private void SetPrintMode(byte[] printMode)
        {
            DoCommand(printMode);
            DoCommand(Commands.SmallLineSpacing);
        }

        /// <summary>
        /// Запрашивает версию ПО ТГ-2480
        /// </summary>
        /// <returns>Версия ПО</returns>
        private string GetPrinterRomVersion()
        {
            WritePort(Commands.TransmitPrinterIdRomVersion);
            Thread.Sleep(100);
            
            var data = ReadPort();
            if (data.Length != 4)
            {
                throw new Exception("Ответ от принтера на команду TransmitPrinterId не получен.");
            }

            return System.Text.Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// Поулчает состояние принтера (совмещенное состояние датчиков + печать)
        /// </summary>
        /// <returns>Состояние принтера, детализацию состояния смотри в описании PrinterState</returns>
        private PrinterStateEnum GetTotalStatus()
        {
            WritePort(Commands.TotalStatus);
            Thread.Sleep(100);
            var answer = ReadPort();

            if (answer.Length != 6)
            {
                return PrinterStateEnum.UnitDisabled;
            }

            var sensors = answer[2];
            var error = answer[3];
            var status = answer[4];
            var status2 = answer[5];

            if ((error & (byte) 0x01) > 0 || (error & (byte) 0x02) > 0)
            {
                return PrinterStateEnum.CowerOpened;
            }

            if ((sensors & (byte) 0x01) > 0)
            {
                return PrinterStateEnum.NoPaper;
            }

            if ((status & (byte) 0x40) > 0)
            {
                return PrinterStateEnum.PaperJammed;
            }

            if ((status2 & (byte) 0x01) > 0)
            {
                return PrinterStateEnum.CutterError;
            }

            return PrinterStateEnum.Regular;
        }

        /// <summary>
        /// Получает состояния датчика бумаги
        /// </summary>
        /// <returns>Состояние датчика бумаги, детализацию состояния смотри в описании PrinterState</returns>
        private PrinterStateEnum GetPaperStatus()
        {
            WritePort(Commands.PaperRollSensorStatus);
            Thread.Sleep(100);
            var status = ReadPort();

            if (status.Length != 1)
            {
                return PrinterStateEnum.UnitDisabled;
            }

            return ((status[0] & 0x60) == 0 ? PrinterStateEnum.Regular : PrinterStateEnum.NoPaper);
        }

        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseSerialPort();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region BasePrinter Members

        public override void CutPaper()
        {
            lock (_locker)
            {
                DoCommand(Commands.CutsPaper);
                WritePort(Commands.Dispense);
            }
        }

        public override void Retract()
        {
            lock (_locker)
            {
                WritePort(Commands.Retract);
            }
        }

        protected override void PrintPart(string value)
        {
            var buff = encoding.GetBytes(value.Replace("\r", string.Empty));
            DoCommand(buff);
            DoCommand(Commands.PrintAndLineFeed);
        }

        public override PrinterModel PrinterType
        {
            get { return PrinterModel.CustomTG2480; }
        }

        #endregion
        private System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(866);
    }
}
