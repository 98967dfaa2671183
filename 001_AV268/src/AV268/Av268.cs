using System.Collections.Generic;
using hardware.Common.Enums;
using hardware.Common.Printers;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings;
using hardware.Common.QRCode;
using System.Text;
using System.Linq;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.Printers.Settings.Concrete.Types;
using hardware.Common.PortSettings;

namespace AV268
{
    public class Av268 : BasePrinter, IPrinter
    {
        #region Переменные
        private static readonly object _locker = new object();
        private Av268PrinterSettings Av268Settings => (Av268PrinterSettings)_printerSettings;
        #endregion

        #region Конфигурирование
        public override PrinterModel PrinterType => PrinterModel.AV268;
        #endregion

        #region Конструктор
        Encoding encoding = Encoding.GetEncoding(866);
        public Av268(string portName, PortSettings portSettings)
        {
            portSettings.Encoding = encoding;
            CreateOpenedPort(portName, portSettings);
            serialPort.ReadTimeout = 2000;
            serialPort.WriteTimeout = 2000;
        }

        #endregion

        #region Методы
        public override PrinterStateEnum GetStatus()
        {
            PrinterStateEnum printerStatus;

            lock (_locker)
            {
                try
                {
                    printerStatus = GetStatus(false);
                }
                catch
                {
                    printerStatus = PrinterStateEnum.UnitDisabled;
                }
            }

            return printerStatus;
        }

        public override bool SupportQRCodePrint => true;
        #endregion

        #region Переопределенные методы

        #region Печать чека
        protected override PrinterStateEnum PrintConcrete(string receipt)
        {
            lock (_locker)
            {
                try
                {
                    PrinterStateEnum printerStatus = GetStatus(true);

                    if (printerStatus == PrinterStateEnum.Regular || printerStatus == PrinterStateEnum.PaperNearEnd)
                    {
                        if(Av268Settings.FontSize == Av268FontSize.FontA)
                        {
                            WritePort(Commands.SetFontTypeA);
                        }
                        else if (Av268Settings.FontSize == Av268FontSize.FontB)
                        {
                            WritePort(Commands.SetFontTypeB);
                        }
                        
                        WritePort(Commands.SetFactoryChars);
                        WritePort(encoding.GetBytes(receipt));

                        for (int i = 0; i < _printerSettings.BottomEmptyLineCount; i++)
                        {
                            WritePort(Commands.Feed);
                        }

                        WritePort(Commands.CutPaper(Av268Settings.PartialCut));

                        return PrinterStateEnum.Regular;
                    }

                    return printerStatus;
                }
                catch
                {
                    return PrinterStateEnum.PrintError;
                }
            }
        }
        #endregion

        #region Требование к настройкам
        protected override PrinterStateEnum InitConcrete(PrinterSettings settings)
        {
            if (Av268Settings == null)
            {
                ThrowException();
            }
            return PrinterStateEnum.Regular;
        }
        #endregion

        #region Печать фрагментов чека
        protected override PrinterStateEnum PrintReceiptByFragmentsConcrete(List<PrintFragment> fragments)
        {
            lock (_locker)
            {
                try
                {
                    PrinterStateEnum printerStatus = GetStatus(true);

                    if (printerStatus == PrinterStateEnum.Regular || printerStatus == PrinterStateEnum.PaperNearEnd)
                    {
                        if (Av268Settings.FontSize == Av268FontSize.FontA)
                        {
                            WritePort(Commands.SetFontTypeA);
                        }
                        else if (Av268Settings.FontSize == Av268FontSize.FontB)
                        {
                            WritePort(Commands.SetFontTypeB);
                        }
                        
                        WritePort(Commands.SetFactoryChars);

                        foreach (PrintFragment fragment in fragments)
                        {
                            if (fragment.FragmentType == FragmentType.Separator)
                            {
                                fragment.FragmentText = new string(fragment.FragmentText[0], 42);
                            }

                            byte printMode = (byte)fragment.Attributes;
                            if (Av268Settings.FontSize == Av268FontSize.FontA)
                            {
                                printMode |= 0x10;
                            }
                            WritePort(Commands.SelectPrintMode(printMode));

                            WritePort(encoding.GetBytes(fragment.FragmentText));
                            System.Threading.Thread.Sleep(10);
                        }

                        for (int i = 0; i < _printerSettings.BottomEmptyLineCount; i++)
                        {
                            WritePort(Commands.Feed);
                        }

                        WritePort(Commands.CutPaper(Av268Settings.PartialCut));

                        return PrinterStateEnum.Regular;
                    }

                    return printerStatus;
                }
                catch
                {
                    return PrinterStateEnum.PrintError;
                }
            }
        }
        #endregion

        #region Печать куар
        protected override PrinterStateEnum PrintReceipt54_QRCodeConcrete(List<PrintFragment> fragments, IQrData qrCode)
        {
            lock (_locker)
            {
                try
                {
                    PrinterStateEnum printerStatus = GetStatus(true);

                    if (printerStatus == PrinterStateEnum.Regular || printerStatus == PrinterStateEnum.PaperNearEnd)
                    {
                        if (Av268Settings.FontSize == Av268FontSize.FontA)
                        {
                            WritePort(Commands.SetFontTypeA);
                        }
                        else if (Av268Settings.FontSize == Av268FontSize.FontB)
                        {
                            WritePort(Commands.SetFontTypeB);
                        }

                        WritePort(Commands.SetFactoryChars);

                        foreach (PrintFragment fragment in fragments)
                        {
                            if (fragment.FragmentType == FragmentType.Separator)
                            {
                                fragment.FragmentText = new string(fragment.FragmentText[0], 42);
                            }

                            byte printMode = (byte)fragment.Attributes;
                            if (Av268Settings.FontSize == Av268FontSize.FontA)
                            {
                                printMode |= 0x10;
                            }
                            WritePort(Commands.SelectPrintMode(printMode));

                            WritePort(encoding.GetBytes(fragment.FragmentText));
                            System.Threading.Thread.Sleep(10);
                        }

                        System.Threading.Thread.Sleep(3000);
                        if (qrCode != null)
                        {
                            PrintQrCodeConcrete(qrCode);
                        }

                        for (int i = 0; i < _printerSettings.BottomEmptyLineCount; i++)
                        {
                            WritePort(Commands.Feed);
                        }

                        WritePort(Commands.CutPaper(Av268Settings.PartialCut));

                        return PrinterStateEnum.Regular;
                    }

                    return printerStatus;
                }
                catch
                {
                    return PrinterStateEnum.PrintError;
                }
            }
        }
        #endregion

        #endregion

        #region Приватные методы
        /// <summary>
        /// Один метод для любых статусов 
        /// </summary>
        private PrinterStateEnum GetStatus(bool print)
        {
            DiscardPortBuffer();
            WritePort(Commands.GetStatus);
            byte[] answer = ReadPort();
            if (answer.Length != 1)
            {
                return PrinterStateEnum.UnitDisabled;
            }
            // Нет бумаги
            if ((answer[0] & 0x0C) != 0)
            {
                return print ? PrinterStateEnum.PrintError : PrinterStateEnum.NoPaper;
            }
            // Бумага заканчивается
            if ((answer[0] & 0x03) != 0)
            {
                return PrinterStateEnum.PaperNearEnd;
            }
            return PrinterStateEnum.Regular;
        }
        #endregion

        protected void PrintQrCodeConcrete(IQrData qrCode)
        {
            byte startRow = 50;
            byte endRow = (byte)(50 + qrCode.Width + 1);

            byte[] qrCodeCommand = { 0x1B, 0x26, 0x10, 0x00, 0x00};
            qrCodeCommand[3] = startRow;
            qrCodeCommand[4] = endRow;

            byte[] blackPixel = { 255, 255, 255, 255, 255, 255, 255, 255 };
            byte[] whitePixel = { 0, 0, 0, 0, 0, 0, 0, 0 };

            byte[] newLine = { 0x08 };
            byte[] newLine2 = { 0x0D, 0x0A };
            byte[] rows = new byte[qrCode.Width + 1];
            for (int i = startRow; i < endRow; i ++)
            {
                rows[i - startRow] = (byte)i;
            }
            WritePort(Commands.SetUserChars);
            System.Threading.Thread.Sleep(50);
            for (int rown = 0; rown < qrCode.Height; rown += 2)
            {
                byte[] line = new byte[17];
                line[0] = 0x08;
                for (int coln = 0; coln < qrCode.Width; coln++)
                {
                    int upidx = rown * qrCode.Height + coln;
                    int downidx = (rown + 1) * qrCode.Height + coln;
                    line = line.Concat(newLine).Concat(qrCode.QrData[upidx] > 0 ? blackPixel : whitePixel).ToArray();
                    if (rown + 1 < qrCode.Height)
                    {
                        line = line.Concat(qrCode.QrData[downidx] > 0 ? blackPixel : whitePixel).ToArray();
                    }
                    else
                    {
                        line = line.Concat(whitePixel).ToArray();
                    }
                }
                WritePort(qrCodeCommand);
                WritePort(line);
                System.Threading.Thread.Sleep(20);
                WritePort(rows);
                WritePort(newLine2);
                System.Threading.Thread.Sleep(100);
            }


        }
    }
}
