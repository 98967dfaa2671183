using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers;
using hardware.Common.Printers.Fonts;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.Printers.Settings.Concrete.Types;
using hardware.Common.QRCode;

namespace CustomVkp80
{
    /// <summary>
    /// Принтер Custom VKP80 с презентером. Команды те же, что у TG2480; после отреза чек
    /// выбрасывается, забирается или выдается клиенту по настройкам.
    /// </summary>
    public class VKP80 : BasePrinter, IPrinter
    {
        private static readonly object _locker = new object();

        private readonly Encoding encoding = Encoding.GetEncoding(866);

        public VKP80(string portName, PortSettings portSettings)
        {
            portSettings.Encoding = encoding;
            CreateOpenedPort(portName, portSettings);
            supportBarCode = true;
        }

        public override PrinterModel PrinterType
        {
            get { return PrinterModel.CustomVKP80; }
        }

        public override bool SupportQRCodePrint
        {
            get { return true; }
        }

        private CustomVkp80Settings vkpSettings
        {
            get { return (CustomVkp80Settings)_printerSettings; }
        }

        public override PrinterStateEnum GetStatus()
        {
            lock (_locker)
            {
                try
                {
                    return GetTotalStatus();
                }
                catch
                {
                    return PrinterStateEnum.UnitDisabled;
                }
            }
        }

        protected override PrinterStateEnum InitConcrete(PrinterSettings settings)
        {
            if (vkpSettings == null)
            {
                ThrowException();
            }

            // Крупный, средний и маленький шрифт: 18, 14 и 10 точек на символ
            charPitch = vkpSettings.FontSize == CustomVkp80FontSize.FontA ? 18 : vkpSettings.FontSize == CustomVkp80FontSize.FontB ? 14 : 10;
            int areaWidth = (_printerSettings.PaperSize == PaperSizeEnum.Width80 ? 72 : 54) - _printerSettings.LeftMargin;
            if (_printerSettings.PrintableAreaWidth > 0 && _printerSettings.PrintableAreaWidth < areaWidth)
            {
                areaWidth = _printerSettings.PrintableAreaWidth;
            }
            maxLineLength = (int)((203 * areaWidth) / (25.4f * charPitch));

            lock (_locker)
            {
                try
                {
                    var status = GetTotalStatus();
                    WritePort(Commands.Initialize);
                    // Не забранный клиентом чек принтер сам убирает через это время
                    WritePort(Commands.RetractTimeout(vkpSettings.RetractTimeout));
                    return status;
                }
                catch (Exception)
                {
                    return PrinterStateEnum.InitError;
                }
            }
        }

        protected override PrinterStateEnum PrintConcrete(string receipt)
        {
            return Print(() => WritePort(encoding.GetBytes(receipt.Replace("\r", string.Empty))));
        }

        protected override PrinterStateEnum PrintReceiptByFragmentsConcrete(List<PrintFragment> fragments)
        {
            return Print(() => PrintFragments(fragments));
        }

        protected override PrinterStateEnum PrintReceipt54_QRCodeConcrete(List<PrintFragment> fragments, IQrData qrCode)
        {
            return Print(() =>
            {
                PrintFragments(fragments);
                if (qrCode != null)
                {
                    WritePort(Commands.PrintRasterBitImage(qrCode.Width, qrCode.Height, 3, qrCode.QrData).ToArray());
                }
            });
        }

        private PrinterStateEnum Print(Action printBody)
        {
            lock (_locker)
            {
                try
                {
                    var status = GetTotalStatus();
                    if (status != PrinterStateEnum.Regular && status != PrinterStateEnum.PaperNearEnd)
                    {
                        return status;
                    }

                    WritePort(Commands.Initialize);
                    WritePort(Commands.SetLangCodeKit(17));
                    WritePort(Commands.SetCpiMode((byte)vkpSettings.FontSize));
                    WritePort(Commands.SetLeftMargin(_printerSettings.LeftMargin));
                    if (_printerSettings.PrintableAreaWidth != 0)
                    {
                        WritePort(Commands.SetPrintableArea(_printerSettings.PrintableAreaWidth));
                    }

                    printBody();

                    WritePort(Commands.PrintAndFeedNLines((byte)_printerSettings.BottomEmptyLineCount));
                    WritePort(Commands.CutsPaper);
                    if (vkpSettings.RejectReceipt)
                    {
                        WritePort(Commands.Ejection);
                    }
                    else if (vkpSettings.RetractReceipt)
                    {
                        WritePort(Commands.Retract);
                    }
                    else
                    {
                        WritePort(Commands.Dispense);
                    }
                    return GetTotalStatus();
                }
                catch (Exception)
                {
                    return PrinterStateEnum.PrintError;
                }
            }
        }

        /// <summary>
        /// Фрагмент после Space прижимается к правому краю строки
        /// </summary>
        private void PrintFragments(List<PrintFragment> fragments)
        {
            int position = 0;
            bool tab = false;
            foreach (var frag in fragments)
            {
                if (frag.FragmentType == FragmentType.Space)
                {
                    tab = true;
                    continue;
                }

                WritePort(Commands.SelectJustify((byte)frag.Justify));
                if (frag.attrApplied(FontAttributes.BarCode))
                {
                    PrintBarCode(frag.FragmentText, BarcodeTypeEnum.CODE128, frag.Justify);
                    continue;
                }

                if (frag.FragmentType == FragmentType.Separator)
                {
                    frag.FragmentText = new string(frag.FragmentText[0], maxLineLength);
                }

                WritePort(Commands.SelectPrintMode((byte)frag.Attributes));
                if (tab)
                {
                    WritePort(Enumerable.Repeat((byte)0x20, Math.Max(1, maxLineLength - position - frag.FragmentText.Length)).ToArray());
                }
                WritePort(encoding.GetBytes(frag.FragmentText.Replace("\r", string.Empty)));
                position = frag.FragmentType == FragmentType.Enter ? 0 : position + frag.FragmentText.Length;
                tab = false;
            }
        }

        /// <summary>
        /// Полный статус: датчики бумаги, крышка, ошибки
        /// </summary>
        private PrinterStateEnum GetTotalStatus()
        {
            WritePort(Commands.TotalStatus);
            Thread.Sleep(100);
            var answer = ReadPort();
            if (answer.Length != 6)
            {
                return PrinterStateEnum.UnitDisabled;
            }
            if ((answer[3] & 0x03) != 0)
            {
                return PrinterStateEnum.CowerOpened;
            }
            if ((answer[2] & 0x01) != 0)
            {
                return PrinterStateEnum.NoPaper;
            }
            if ((answer[4] & 0x40) != 0)
            {
                return PrinterStateEnum.PaperJammed;
            }
            if ((answer[5] & 0x01) != 0)
            {
                return PrinterStateEnum.CutterError;
            }
            return PrinterStateEnum.Regular;
        }
    }
}
