/*
 * Contract that every printer driver implements: initialize with PrinterSettings, query status,
 * and print plain text or fragment lists, optionally with QR data. Each call returns a
 * PrinterStateEnum, and the two Support flags let callers check capability before passing codes.
 */
using System;
using System.Collections.Generic;
using hardware.Common.Enums;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings;
using hardware.Common.QRCode;

namespace hardware.Common.Printers
{
    public interface IPrinter : IDisposable
	{
        PrinterModel PrinterType { get; }
        string PrinterName { get; }
        PrinterStateEnum Initialize(PrinterSettings settings);
        PrinterStateEnum GetStatus();
	    PrinterStateEnum PrintReceipt(string text);
        PrinterStateEnum PrintReceiptByFragments(List<PrintFragment> fragments);

        PrinterStateEnum PrintReceiptByFragments(List<PrintFragment> fragments, IQrData qrCode); 
        bool SupportQRCodePrint { get; }
        bool SupportBarCodePrint { get; }
    }
}
