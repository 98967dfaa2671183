/*
 * Font choices for the Citizen PPU printer, with Description labels showing each font's size.
 */
using System.ComponentModel;

namespace hardware.Common.Printers.Settings.Concrete.Types
{
    public enum CitizenPPUFontSize
	{
        //	Обычный
		[Description("Обычный [12x24]")]
        FontA,
		//	Маленький
		[Description("Маленький [9x17]")]
        FontB
	}
}
