/*
 * Code-behind for a WPF user control whose content is defined in XAML.
 */
namespace ui.themes.Qiwi.Controls
{
    using System.Windows.Controls;

    public partial class TopLevelGroup : UserControl
    {
        public TopLevelGroup()
        {
            // Builds the XAML-defined content; named elements are null before this call.
            InitializeComponent();
        }
    }
}
