using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using hardware.Common.Enums;
using hardware.Common.Printers;
using hardware.Common.Printers.Fonts;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.Printers.Settings.Concrete.Types;
using hardware.Common.PortSettings;
using hardware.Common.QRCode;

namespace Epson
{
  public class EpsonEU : BasePrinter, IPrinter, IDisposable
    {
    #region Fields
    private EpsonPrinterSettings epsonSettings
    {
      get
      {
        return (EpsonPrinterSettings)_printerSettings;
        }
      }

    private Encoding encoding = Encoding.GetEncoding(866);
    private static object _locker = new object();
    #endregion

    #region QR code properties
    public override PrinterModel PrinterType
      {
      get
        {
        return PrinterModel.EpsonEUT422;
        }
      }

    public override bool SupportQRCodePrint
      {
      get
        {
        return true;
        }
      }

    protected void PrintQrCodeConcrete(IQrData qrCode)
      {
      byte[] qrCodeStickerHeader = new byte[] { (byte)0x1D, (byte)0x76, 0x30, 0x3, 0, 0, 0, 0 };

      int partLength;
      int offset = 0;
      var total = qrCode.QrData.Length;

      qrCodeStickerHeader[4] = (byte)(qrCode.Width & 0xff);
      qrCodeStickerHeader[5] = (byte)((qrCode.Width >> 8) & 0xff);

      qrCodeStickerHeader[6] = (byte)(qrCode.Height & 0xff);
      qrCodeStickerHeader[7] = (byte)((qrCode.Height >> 8) & 0xff);

      // Отправялем на принтер заголовок бара
      WritePort(qrCodeStickerHeader);

      while (offset < total)
        {
        // Если остаток от объемы дату больше 512, то отправляем по 512 байт. Иначе отправляем остаток
        partLength = (offset + 512 < total) ? 512 : (total - offset);

        // Отправяем часть данных размером 512 или остаток дату меньше
        WritePort(qrCode.QrData.Skip(offset).Take(partLength).ToArray());

        // В следующем круге цикла будем брать следующие 512 байт для отсылвания клиенту
        offset += 512;

        // Дадим принтеру придти в себя
        Thread.Sleep(10);
        }
      }
    #endregion

    public EpsonEU(string portName, PortSettings portSettings)
      {
      portSettings.Encoding = this.encoding;
      CreateOpenedPort(portName, portSettings);
      supportBarCode = true;
      }

    #region Diagnostic
    public override PrinterStateEnum GetStatus()
      {
      lock (_locker)
        {
        try
          {
          PrinterStateEnum ePrinterStatus;
          if (this.HardwareErrorDetected(out ePrinterStatus))
            return ePrinterStatus;
          return this.GetStatus(false);
          }
        catch
          {
          return PrinterStateEnum.UnknownError;
          }
        }
      }
    #endregion

    // Вывод без строковых операций. Используются {byte[]}
    #region Output by bytes
    protected override PrinterStateEnum PrintConcrete(string receipt)
      {
      lock (_locker)
        {
        try
          {
          var printerStatus = this.GetStatus(true);
          if (printerStatus == PrinterStateEnum.Regular || printerStatus == PrinterStateEnum.PaperNearEnd)
            {
            this.WritePort(Commands.Initialize);
            Thread.Sleep(100);

            this.WritePort(Commands.SetwindowsCyrillicCodePage);
            this.SetPrintMode();
            this.SetMargins();

            this.WritePort(this.encoding.GetBytes(receipt));

            Thread.Sleep(300);

            if (_printerSettings.BottomEmptyLineCount > 0)
              for (int i = 0; i < _printerSettings.BottomEmptyLineCount; i++)
                this.WritePort(new byte[] { 32, 10 });

            this.WritePort(new byte[] { 0x1D, 86, 66, 32 });
            }

          return printerStatus;
          }
        catch (Exception)
          {
          return PrinterStateEnum.PrintError;
          }
        }
      }

    protected override PrinterStateEnum InitConcrete(PrinterSettings settings)
      {
      if (this.epsonSettings == null)
        {
        ThrowException();
        }

      if (this.epsonSettings.FontSize == EpsonFontSize.FontA) charPitch = 12;
      else if (this.epsonSettings.FontSize == EpsonFontSize.FontB) charPitch = 9;

      int areaWidth = (_printerSettings.PaperSize == PaperSizeEnum.Width80) ? 72 : 54;

      if (_printerSettings.LeftMargin > 0)
        {
        areaWidth -= _printerSettings.LeftMargin;
        }
      if (_printerSettings.PrintableAreaWidth > 0 && _printerSettings.PrintableAreaWidth < areaWidth)
        {
        areaWidth = _printerSettings.PrintableAreaWidth;
        }

      if (_printerSettings.PrintableAreaWidth > 0 || _printerSettings.LeftMargin > 0)
        maxLineLength = (int)((203 * areaWidth) / (25.4f * charPitch));
      else
        {
        if (((PrinterSettings)epsonSettings).PaperSize == PaperSizeEnum.Width58)
          maxLineLength = epsonSettings.FontSize == EpsonFontSize.FontA ? 36 : 48;
        else if (((PrinterSettings)epsonSettings).PaperSize == PaperSizeEnum.Width80)
          maxLineLength = epsonSettings.FontSize == EpsonFontSize.FontA ? 48 : 64;
        }

      try
        {
        PrinterStateEnum printerStatus;
        if (this.HardwareErrorDetected(out printerStatus))
          return printerStatus;
        return this.GetStatus(false);
        }
      catch (Exception)
        {
        return PrinterStateEnum.UnitDisabled;
        }
      }

    protected override PrinterStateEnum PrintReceiptByFragmentsConcrete(List<PrintFragment> fragments)
      {
      lock (_locker)
        {
        try
          {
          var printerStatus = this.GetStatus(true);
          if (printerStatus == PrinterStateEnum.Regular || printerStatus == PrinterStateEnum.PaperNearEnd)
            {
            this.WritePort(Commands.Initialize);
            Thread.Sleep(100);

            this.WritePort(Commands.SetwindowsCyrillicCodePage);
            this.SetPrintMode();
            this.SetMargins();

            bool tab = false;
            int prev_length = 0;
            foreach (var fragment in fragments)
              {
              if (fragment.FragmentType == FragmentType.Separator)
                {
                fragment.FragmentText = new string(fragment.FragmentText[0], maxLineLength);
                }

              if (fragment.attrApplied(FontAttributes.BarCode) && supportBarCode == true)
                {
                this.WritePort(Commands.SelectJustify((byte)fragment.Justify));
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

            Thread.Sleep(300);

            if (_printerSettings.BottomEmptyLineCount > 0)
              for (int i = 0; i < _printerSettings.BottomEmptyLineCount; i++)
                this.WritePort(new byte[] { 32, 10 });

            this.WritePort(new byte[] { 0x1D, 86, 66, 32 });
            }

          return printerStatus;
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
          var printerStatus = this.GetStatus(true);
          if (printerStatus == PrinterStateEnum.Regular || printerStatus == PrinterStateEnum.PaperNearEnd)
            {
            this.WritePort(Commands.Initialize);
            Thread.Sleep(100);

            this.WritePort(Commands.SetwindowsCyrillicCodePage);
            this.SetPrintMode();
            this.SetMargins();

            bool tab = false;
            int prev_length = 0;
            foreach (var fragment in fragments)
              {
              if (fragment.FragmentType == FragmentType.Separator)
                {
                fragment.FragmentText = new string(fragment.FragmentText[0], maxLineLength);
                }

              if (fragment.attrApplied(FontAttributes.BarCode) && supportBarCode == true)
                {
                this.WritePort(Commands.SelectJustify((byte)fragment.Justify));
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

            // Print QR code
            if (qrCode != null)
              PrintQrCodeConcrete(qrCode);

            if (_printerSettings.BottomEmptyLineCount > 0)
              for (int i = 0; i < _printerSettings.BottomEmptyLineCount; i++)
                this.WritePort(new byte[] { 32, 10 });

            this.WritePort(new byte[] { 0x1D, 86, 66, 32 });
            }

          return printerStatus;
          }
        catch (Exception)
          {
          return PrinterStateEnum.PrintError;
          }
        }
      }

    private int PrintFragment(PrintFragment frag, int prev_length, bool tab = false)
      {
      int real_length = frag.FragmentText.Length;
      int frag_length = frag.FragmentText.Length;
      int advance = 0;
      bool is_double_width = ((frag.Attributes & FontAttributes.DoubleWidth) == FontAttributes.DoubleWidth);
      if (is_double_width)
        {
        frag_length *= 2;
        prev_length *= 2;
        }
      if (tab == true)
        {
        if ((prev_length + frag_length) >= maxLineLength)
          {
          advance = 1;
          }
        else
          {
          advance = maxLineLength - prev_length - frag_length;
          }
        if (is_double_width == true)
          advance /= 2;
        }

      this.WritePort(Commands.SelectJustify((byte)frag.Justify));
      byte printMode = (byte)frag.Attributes;
      if (this.epsonSettings.FontSize == EpsonFontSize.FontB)
        {
        printMode |= 0x1;
        }
      this.WritePort(Commands.SelectPrintMode(printMode));

      if (tab == true && advance > 0)
        {
        real_length = 0;
        byte[] tab_data = Enumerable.Repeat((byte)32, advance).ToArray();
        this.WritePort(tab_data);
        }
      this.WritePort(this.encoding.GetBytes(frag.FragmentText));
      return real_length;
      }
    #endregion Output bytes



    #region Implementation methods
    private PrinterStateEnum GetStatus(bool print)
      {
      this.WritePort(Commands.StatusTransmission);
      var status = this.ReadPort();
      if (status.Length != 1) return PrinterStateEnum.UnitDisabled;
      if ((status[0] & 0x4) != 0) return PrinterStateEnum.CowerOpened;
      if ((status[0] & 0x20) != 0) return PrinterStateEnum.NoPaper;
      if ((status[0] & 0x40) != 0) return print ? PrinterStateEnum.PrintError : PrinterStateEnum.UnitDisabled;
      return this.GetPaperStatus();
      }

    private PrinterStateEnum GetPaperStatus()
      {
      this.WritePort(Commands.GetPaperRollSensorStatus);
      Thread.Sleep(200);
      var paperStatus = this.ReadPort();
      if (paperStatus.Length != 1) return PrinterStateEnum.UnitDisabled;
      if ((paperStatus[0] & 0x60) != 0) return PrinterStateEnum.NoPaper;
      if ((paperStatus[0] & 12) == 0) return PrinterStateEnum.Regular;
      return PrinterStateEnum.PaperNearEnd;
      }

    private PrinterStateEnum GetErrorStatus()
      {
      this.WritePort(Commands.GetErrorStatus);
      Thread.Sleep(200);
      var errorStatus = this.ReadPort();
      if (errorStatus.Length != 1) return PrinterStateEnum.UnitDisabled;
      return PrinterStateEnum.Regular;
      }

    private bool HardwareErrorDetected(out PrinterStateEnum status)
      {
      status = PrinterStateEnum.Regular;
      this.WritePort(Commands.GetErrorStatus);
      Thread.Sleep(200);
      var errorStatus = this.ReadPort();
      if (errorStatus.Length != 1) status = PrinterStateEnum.UnitDisabled;
      if ((errorStatus[0] & 0x4) != 0)
        {
        status = PrinterStateEnum.HardwareError;
        return true;
        }
      else if ((errorStatus[0] & 0x8) != 0)
        {
        status = PrinterStateEnum.CutterError;
        return true;
        }
      else if ((errorStatus[0] & 0x20) != 0) { status = PrinterStateEnum.HardwareError; return true; }
      else if ((errorStatus[0] & 0x40) != 0) { status = PrinterStateEnum.HardwareError; return true; }
      else if (this.PrinterIsOffline())
        {
        status = PrinterStateEnum.HardwareError;
        return true;
        }
      return false;
      }

    private bool PrinterIsOffline()
      {
      this.WritePort(Commands.GetPrinterStatus);
      Thread.Sleep(200);
      var printerStatus = this.ReadPort();
      if (printerStatus.Length != 1) return true;
      if (printerStatus[0] == 0x8) return true;
      return false;
      }

    private void SetMargins()
      {
      this.WritePort(Commands.SetLeftMargin(_printerSettings.LeftMargin));
      if (_printerSettings.PrintableAreaWidth > 0)
        {
        this.WritePort(Commands.SetPrintableArea(_printerSettings.PrintableAreaWidth));
        }
      }

    private void SetPrintMode()
      {
      if (this.epsonSettings.FontSize == EpsonFontSize.FontA)
        {
        this.WritePort(Commands.SetFontTypeA);
        this.WritePort(Commands.SetLineSpacing(26)); // Line spacing >= 24
        }
      else if (this.epsonSettings.FontSize == EpsonFontSize.FontB)
        {
        this.WritePort(Commands.SetFontTypeB);
        this.WritePort(Commands.SetLineSpacing(20)); // Line spacing >= 17
        }
      }
    #endregion


    #region IPrinter Members

    hardware.Common.Printers.PrinterStateEnum hardware.Common.Printers.IPrinter.Initialize(hardware.Common.Printers.Settings.PrinterSettings m)
      {
      return base.Initialize(m);
      }

    hardware.Common.Printers.PrinterStateEnum hardware.Common.Printers.IPrinter.PrintReceipt(string m)
      {
      return base.PrintReceipt(m);
      }

    hardware.Common.Printers.PrinterStateEnum hardware.Common.Printers.IPrinter.PrintReceiptByFragments(List<hardware.Common.Printers.Formatting.PrintFragment> m)
      {
      return base.PrintReceiptByFragments(m);
      }

    hardware.Common.Printers.PrinterStateEnum hardware.Common.Printers.IPrinter.PrintReceiptByFragments(List<hardware.Common.Printers.Formatting.PrintFragment> m, hardware.Common.QRCode.IQrData n)
      {
      return base.PrintReceiptByFragments(m, n);
      }

    string hardware.Common.Printers.IPrinter.PrinterName
      {
      get { return base.PrinterName; }
      }
    #endregion
    }
}
