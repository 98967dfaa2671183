/*
 * Font choices for Epson printers, with Description labels showing each font's size.
 */
using System.ComponentModel;

namespace hardware.Common.Printers.Settings.Concrete.Types
{
	public enum EpsonFontSize
	{
		//	Обычный
		[Description("Обычный [12x24]")]
        FontA = 0,
		//	Тонкий
		[Description("Узкий [9x24]")]
        FontB
	}
}
