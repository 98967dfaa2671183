/*
 * Maps a printer model to a freshly built settings object of the matching concrete type, filled
 * with that model's starting values. Models without a branch get a base PrinterSettings with 80 mm
 * paper and three bottom lines.
 */
using System.Drawing;
using hardware.Common.Enums;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.Printers.Settings.Concrete.Types;

namespace hardware.Common.Printers.Settings
{
	public static class DefaultPrinterSettings
	{
		/// <summary>
		/// A property getter building a new instance on each access, so a caller that edits the
		/// returned settings never changes the default for others.
		/// </summary>
		private static PrinterSettings Default
		{
			get
			{
				return new PrinterSettings
				{
					PaperSize = PaperSizeEnum.Width80,
                    BottomEmptyLineCount = 3
				};
			}
		}

		/// <summary>
		/// Branches are checked one by one and the first match returns. Every call creates a new
		/// object, so results are never shared.
		/// </summary>
		public static PrinterSettings GetDefaultPrinterSettings(PrinterModel model)
		{
			if (model == PrinterModel.CustomVKP80)
				return new CustomVkp80Settings
				{
					FontSize = CustomVkp80FontSize.FontB,
					LeftMargin = 0,
					PaperSize = PaperSizeEnum.Width80,
					PrintableAreaWidth = 0,
					RetractReceipt = false,
					RejectReceipt = false,
					RetractTimeout = 0,
                    BottomEmptyLineCount = 2
				};
			if (model == PrinterModel.Star)
				return new StarSettings
				{
					BottomEmptyLineCount = 4,
					FontSize = StarFontSize.FontA,
					LeftMargin = 0,
					PrintableAreaWidth = 0,
					PartialCut = true,
					PaperSize = PaperSizeEnum.Width80
				};
			// Same type as Star but with FontB and two bottom lines, so GetQRCodeOffset gives 11
			// here instead of 10.
			if (model == PrinterModel.StarEscPos)
				return new StarSettings
				{
					BottomEmptyLineCount = 2,
					FontSize = StarFontSize.FontB,
					LeftMargin = 0,
					PrintableAreaWidth = 0,
					PartialCut = true,
					PaperSize = PaperSizeEnum.Width80
				};
			if (model == PrinterModel.CitizenPPU700)
				return new CitizenPPUSettings
				{
					FontSize = CitizenPPUFontSize.FontA,
					LeftMargin = 0,
					PaperSize = PaperSizeEnum.Width80,
					PrintableAreaWidth = 0,
                    BottomEmptyLineCount = 1
				};
            if (model == PrinterModel.CitizenCST2000)
                return new CitizenCTSSettings
                {
                    FontSize = CitizenCTSFontSize.FontA,
                    LeftMargin = 0,
                    PrintableAreaWidth = 0,
                    PaperSize = PaperSizeEnum.Width80,
                    BottomEmptyLineCount = 0,
                    PartialCut = false
                };
			if (model == PrinterModel.EpsonEUT422)
				return new EpsonPrinterSettings
				{
					FontSize = EpsonFontSize.FontA,
					LeftMargin = 0,
					PrintableAreaWidth = 0,
					PaperSize = PaperSizeEnum.Width80,
                    BottomEmptyLineCount = 0
				};
			if (model==PrinterModel.CustomTG2480)
				return new CustomTG2480Settings()
				{
					FontSize = CustomTG2480FontSize.FontA,
					LeftMargin = 0,
					PaperSize = PaperSizeEnum.Width80,
					PrintableAreaWidth = 0,
                    BottomEmptyLineCount = 3
				};
			// LeftMargin, PrintableAreaWidth and BottomEmptyLineCount are not set here and stay at
			// 0. Its Width58 paper is the only non-80 default in this method.
			if (model==PrinterModel.AV268)
				return new Av268PrinterSettings()
				{
					PaperSize = PaperSizeEnum.Width58,
					FontSize = Av268FontSize.FontB,
					PartialCut = false
				};
			if (model == PrinterModel.WindowsPrinter)
				return new WindowsPrinterSettings
				{
					FamilyName = "Arial",
					FontSize = 8,
					FontStyle = FontStyle.Regular,
					Margins = new Rectangle(0, 5, 0, 5),
					PaperSize = PaperSizeEnum.Width80
				};
			// Fallback for every unlisted model. Being the base type, its GetQRCodeOffset returns
			// 12.
			return Default;
		}
	}
}
