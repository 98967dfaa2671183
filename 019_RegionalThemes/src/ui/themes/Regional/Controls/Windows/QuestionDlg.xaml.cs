using System;
using System.Windows;
using System.Windows.Controls;
using ui.Shared.Helpers;
using System.Threading;
using System.Windows.Threading;

namespace ui.themes.Regional.Controls.Windows
{
    /// <summary>
    /// Interaction logic for QuestionDlg.xaml
    /// </summary>
    public partial class QuestionDlg : Window
    {
        private int Seconds { get; set; }

        public bool Result { get; set; }

        private bool WasClosed { get; set; }

        public QuestionDlg(double actualWidth, string message, string button1Text, string button2Text)
        {
            InitializeComponent();
            this.Width = actualWidth;
            this.messageTextBlock.Text = message;
            this.leftBtnText.Text = button1Text;
            this.rightBtnText.Text = button2Text;
            // Names the answer taken when the countdown ends, which is the left button's answer.
            this.AnswerVariantLabel.Content = string.Format(@"""{0}"".", button1Text);
            this.leftBtn.Source = BitmapLoader.GetImage(@"Yes.png");
            this.rightBtn.Source = BitmapLoader.GetImage(@"No.png");
            this.Seconds = 30;
            // TimerTick runs on a background thread so its one-second sleeps never block the UI
            // thread.
            new Action(this.TimerTick).BeginInvoke(null, null);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Result = true;
            this.Close();
        }

        /// <summary>
        /// Result keeps its default, false.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Long messages grow the window: a 260-pixel message makes it 410 high.
            if (this.messageTextBlock.ActualHeight > 200)
            {
                this.Height = this.messageTextBlock.ActualHeight + 150;
            }
        }

        private void TimerTick()
        {
            while (this.Seconds > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(1));
                this.Seconds--;
                // Labels belong to the UI thread, so each new count is sent through the
                // Dispatcher.
                this.Dispatcher.BeginInvoke(
                    new ThreadStart(() =>
                        {
                            this.SecondsCountLabel.Content = this.Seconds;
                        }));
            }
            // If the user has already closed the dialog, the timeout does not set Result or close
            // it again.
            if (!this.WasClosed)
            {
                this.Dispatcher.BeginInvoke(
                    new ThreadStart(() =>
                        {
                            this.Result = true;
                            this.Close();
                        }));
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            this.WasClosed = true;
        }
    }
}
