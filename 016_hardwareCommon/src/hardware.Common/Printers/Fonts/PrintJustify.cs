/*
 * Alignment flags. Left is 0, so HasFlag(Left) is always true.
 */
using System;

namespace hardware.Common.Printers.Fonts
{
    [Flags]
    public enum PrintJustify : byte
	{
		Left 	= 0,
		Center 	= 1 << 0,
		Right 	= 1 << 1
	}
}
