/*
 * Font choices for the AV268 printer; Description attributes hold Russian display labels.
 */
using System.ComponentModel;

namespace hardware.Common.Printers.Settings.Concrete.Types
{
	public enum Av268FontSize
	{
		[Description("Увеличенный по высоте шрифт")]
        FontA = 0,
		[Description("Стандартный мелкий шрифт")]
        FontB
	}
}
