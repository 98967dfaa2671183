/*
 * Identifies which wizard bottom button was clicked: apply or exit.
 */
namespace Configurator.Structs
{
	public enum WizardBottomButtonType
	{
		Apply,
		Exit
	}
}
