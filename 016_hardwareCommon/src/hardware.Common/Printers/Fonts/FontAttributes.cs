/*
 * Font style bits that combine with bitwise OR. Bit 2 is unassigned, so the values jump from 2 to
 * 8.
 */
using System;

namespace hardware.Common.Printers.Fonts
{
    [Flags]
    public enum FontAttributes : byte
    {
        None		    = 0,
        CharacterFont 	= 1 << 0,
        BarCode 		= 1 << 1,
        Bold 		    = 1 << 3,
        DoubleHeight 	= 1 << 4,
        DoubleWidth 	= 1 << 5,
        Italic 		    = 1 << 6,
        Underline 	    = 1 << 7
	}
}
