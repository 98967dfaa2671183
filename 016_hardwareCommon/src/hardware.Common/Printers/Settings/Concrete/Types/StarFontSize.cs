/*
 * Font choices for Star printers, with Description labels showing each font's size.
 */
using System.ComponentModel;

namespace hardware.Common.Printers.Settings.Concrete.Types
{
	public enum StarFontSize
	{
		//	Обычный
		[Description("Обычный [12x24]")]
        FontA = 0,
		//	Маленький
		[Description("Маленький [9x24]")]
        FontB
	}
}
