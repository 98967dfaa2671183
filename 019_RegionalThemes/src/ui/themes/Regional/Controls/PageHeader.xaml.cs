using System;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ui.themes.Regional.Controls
{
    /// <summary>
    /// Шапка страницы: дата и часы
    /// </summary>
    public partial class PageHeader : UserControl
    {
        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        public PageHeader()
        {
            InitializeComponent();
            timer.Tick += (sender, e) => ShowTime();
            ShowTime();
            timer.Start();
        }

        /// <summary>
        /// Останавливает часы
        /// </summary>
        public void Dispose()
        {
            timer.Stop();
        }

        private void ShowTime()
        {
            DateTime now = DateTime.Now;
            DateText.Text = now.ToString("dd.MM.yyyy");
            TimeText.Text = now.ToString("HH:mm");
        }
    }
}
