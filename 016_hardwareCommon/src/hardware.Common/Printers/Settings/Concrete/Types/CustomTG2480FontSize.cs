/*
 * Font choices for the Custom TG2480 printer, with Description labels showing each font's size.
 */
using System.ComponentModel;

namespace hardware.Common.Printers.Settings.Concrete.Types
{
	public enum CustomTG2480FontSize
	{
        //	Обычный
		[Description("Обычный [14x24]")]
        FontA = 0,
		//	Маленький
		[Description("Маленький [10x24]")]
        FontB
	}
}
