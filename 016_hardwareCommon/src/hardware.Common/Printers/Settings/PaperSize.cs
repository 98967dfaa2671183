/*
 * Paper widths in which each value equals the width in millimetres given by its Description.
 */
using System.ComponentModel;
using System.Windows;

namespace hardware.Common.Printers.Settings
{
	public enum PaperSizeEnum
	{
		[Description("80 мм")] 
        Width80 = 80,
		[Description("58 мм")] 
        Width58 = 58
	}
}
