using System.Windows;
using BellaTro.Static;

namespace ui.advert.NormeVo.Styles
{
	public partial class Generic
	{
	}
}
