using System.Windows;

namespace ZenneTro
{
    /// <summary>
    /// Окно поверх интерфейса, пока у терминала фатальный статус
    /// </summary>
    public partial class NotWorkWindow : Window
    {
        public NotWorkWindow()
        {
            InitializeComponent();
        }
    }
}
