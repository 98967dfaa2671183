/*
 * Three font choices for the Custom VKP80 printer, from large FontA to small FontC, with
 * Description labels giving sizes.
 */
using System.ComponentModel;

namespace hardware.Common.Printers.Settings.Concrete.Types
{
	public enum CustomVkp80FontSize
	{
		//	Большой
		[Description("Крупный [18x24]")]
        FontA = 0,
        //	Обычный
		[Description("Средний [14x24]")]
        FontB,
		//	Маленький
		[Description("Маленький [10x24]")]
        FontC
	}
}
