using Helpers.Tracing;
using hardware.Common.Enums;
using hardware.Common.Printers;
using hardware.Common.Printers.Fonts;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.QRCode;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading;

namespace WinPrinter
{
	public class WindowsPrinter : BasePrinter, IPrinter, System.IDisposable
	{
		private PrintDocument prDocument;

		private string receipt;

		private Margins margins;

		private List<PrintFragment> fragments;

		private WindowsPrinterSettings winSettings => (WindowsPrinterSettings)_printerSettings;

		public override PrinterModel PrinterType => PrinterModel.WindowsPrinter;

		public override PrinterStateEnum GetStatus()
		{
			try
			{
				if (WindowsPrinterHelper.PrinterIsExist)
				{
					if (WindowsPrinterHelper.IsEnable)
					{
						if (WindowsPrinterHelper.PrintQueueIsEmpty)
						{
							return PrinterStateEnum.Regular;
						}

						return PrinterStateEnum.Busy;
					}

					return PrinterStateEnum.UnitDisabled;
				}

				return PrinterStateEnum.UnitDisabled;
			}
			catch
			{
				return PrinterStateEnum.UnknownError;
			}
		}

		protected override PrinterStateEnum PrintConcrete(string receipt)
		{
			var status = GetStatus();
			var linesToFeed = string.Empty;
			if (status == PrinterStateEnum.Regular)
			{
				if (_printerSettings.BottomEmptyLineCount > 0)
				{
					for (var i = 0; i < _printerSettings.BottomEmptyLineCount; i++)
					{
						linesToFeed += System.Environment.NewLine;
					}
				}

				ThreadPool.QueueUserWorkItem((state) =>
				{
					PrintSafe(receipt + linesToFeed);
				});
				Thread.Sleep(1000);
			}

			return status;
		}

		private void PrintSafe(string msg)
		{
			try
			{
				receipt = msg;
				fragments = null;
				prDocument.Print();
			}
			catch (System.Exception)
			{
			}
		}

		private void PrintSafe2(List<PrintFragment> frags)
		{
			try
			{
				fragments = frags;
				prDocument.Print();
			}
			catch (System.Exception)
			{
			}
		}

		protected override PrinterStateEnum InitConcrete(hardware.Common.Printers.Settings.PrinterSettings settings)
		{
			if (winSettings == null)
			{
				ThrowException();
			}

			if (this._printerSettings.PaperSize == PaperSizeEnum.Width58)
			{
				margins = new Margins(30, 50, 5, 10);
			}
			else
			{
				margins = new Margins(winSettings.Margins.Left, winSettings.Margins.Right, winSettings.Margins.Top, winSettings.Margins.Bottom);
			}

			try
			{
				prDocument = new PrintDocument();
				prDocument.PrintController = new StandardPrintController();
				prDocument.DefaultPageSettings.Margins = margins;
				prDocument.PrintPage += PrintDocument1PrintPage;
				return GetStatus();
			}
			catch (System.Exception ex)
			{
				Logs.Trace("WindowsPrinter.InitConcrete(...)", ex, TraceCategoryEnum.Error);
				return PrinterStateEnum.InitError;
			}
		}

		protected override PrinterStateEnum PrintReceiptByFragmentsConcrete(List<PrintFragment> fragments)
		{
			var status = GetStatus();
			if (status == PrinterStateEnum.Regular)
			{
				ThreadPool.QueueUserWorkItem(delegate
				{
					PrintSafe2(fragments);
				});
				Thread.Sleep(1000);
			}

			return status;
		}

		private void PrintDocument1PrintPage(object sender, PrintPageEventArgs e)
		{
			var font = new Font(winSettings.FamilyName, winSettings.FontSize, winSettings.FontStyle);
			float y = e.MarginBounds.Y;
			float x = e.MarginBounds.X;
			var charactersFitted = 0;
			var linesFilled = 0;
			if (fragments == null && !string.IsNullOrEmpty(receipt))
			{
				e.Graphics.DrawString(receipt, font, Brushes.Black, e.MarginBounds, StringFormat.GenericTypographic);
				return;
			}

			var separatorLength = GetSeparatorLength('-', font, e);
			foreach (var item in fragments)
			{
				if (item.FragmentType == FragmentType.Separator)
				{
					item.FragmentText = new string(item.FragmentText[0], separatorLength);
				}

				var fontStyle = GetFontStyle(item.Attributes);
				font = new Font(winSettings.FamilyName, winSettings.FontSize, fontStyle);
				var sizeF = e.Graphics.MeasureString(item.FragmentText, font, e.MarginBounds.Size, StringFormat.GenericTypographic, out charactersFitted, out linesFilled);
				e.Graphics.DrawString(item.FragmentText, font, Brushes.Black, x, y, StringFormat.GenericTypographic);
				x += sizeF.Width;
				if (item.FragmentType == FragmentType.Enter)
				{
					y += sizeF.Height;
					x = e.MarginBounds.X;
				}
			}
		}

		private int GetSeparatorLength(char ch, Font font, PrintPageEventArgs e)
		{
			var linesFilled = 0;
			var charactersFitted = 0;
			for (var i = 20; i < 100; i++)
			{
				e.Graphics.MeasureString(new string(ch, i), font, e.MarginBounds.Size, StringFormat.GenericTypographic, out charactersFitted, out linesFilled);
				if (linesFilled > 1)
				{
					return i - 1;
				}
			}

			return 20;
		}

		private FontStyle GetFontStyle(FontAttributes attrs)
		{
			var fontStyle = FontStyle.Regular;
			if (((byte)attrs & 8) > 0)
			{
				fontStyle |= FontStyle.Bold;
			}

			if (((byte)attrs & 0x40) > 0)
			{
				fontStyle |= FontStyle.Italic;
			}

			if (((byte)attrs & 0x80) > 0)
			{
				fontStyle |= FontStyle.Underline;
			}

			return fontStyle;
		}
	}
}
