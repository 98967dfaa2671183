using System.Windows.Controls;

namespace ui.themes.Regional.Controls
{
    /// <summary>
    /// Нижняя полоса страницы
    /// </summary>
    public partial class NavigationBar : UserControl
    {
        public NavigationBar()
        {
            InitializeComponent();
        }
    }
}
