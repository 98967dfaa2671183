/*
 * Font choices for the Citizen CTS printer, with Description labels showing each font's size.
 */
using System.ComponentModel;

namespace hardware.Common.Printers.Settings.Concrete.Types
{
	public enum CitizenCTSFontSize
	{
        //	Обычный
		[Description("Обычный [12x24]")]
        FontA = 0,
		//	Тонкий
		[Description("Тонкий [9x24]")]
        FontB
	}
}
