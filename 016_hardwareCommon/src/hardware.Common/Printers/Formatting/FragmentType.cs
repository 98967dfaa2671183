/*
 * Kinds of print fragment, numbered from Text at 0.
 */
namespace hardware.Common.Printers.Formatting
{
    public enum FragmentType
	{
        Text = 0,
        Separator,
        Enter,
        Space,
        QR_CODE_MODEL
	}
}
