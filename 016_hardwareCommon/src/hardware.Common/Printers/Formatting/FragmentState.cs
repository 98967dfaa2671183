/*
 * Internal byte-sized states visible only within this assembly, numbered from 0.
 */
namespace hardware.Common.Printers.Formatting
{
    enum FragmentState : byte
	{
		FirstBracket,
		StartTag,
		ReadBody,
		EndTag,
		WaitForEnters
    }
}
