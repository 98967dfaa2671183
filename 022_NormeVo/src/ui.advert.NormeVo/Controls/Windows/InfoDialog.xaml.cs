/*
 * Shows a caption and a message in a window that closes on Next or by itself after 120 seconds
 * through a background countdown. The message area scrolls only through the Up and Down buttons,
 * each press animating the vertical offset by 100 units, while the mouse wheel event is marked
 * handled. Button opacity shows which direction can still move: 0.6 means dimmed and 1 means
 * active. It is set on load and again after each scroll step.
 */
namespace ui.advert.NormeVo.Controls.Windows
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ui.advert.NormeVo.Helpers;

    public partial class InfoDialog : Window
    {

        private int Seconds
        {
            get; set;
        }

        private bool WasClosed
        {
            get; set;
        }

        /// <param name="caption">текст заголовка</param>
        /// <param name="text">текст сообщения</param>
        public InfoDialog(string caption, string text)
        {
            this.InitializeComponent();

            LoteryImageLoader.SetImage(this.UpImg, "button//Up.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.DownImg, "button//Down.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.BackImg, "button//Back.png", Visibility.Visible, false);

            HeaderTxt.Text = caption;
            // Appends to whatever the message control already holds rather than replacing it.
            MessageText.AppendText(text);

            this.Seconds = 120;
            new Action(this.TimerTick).BeginInvoke(null, null);

        }

        /// <param name="sender">объект, инициировавший событие</param>
        /// <param name="e">аргументы события</param>
        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Counts down once a second off the UI thread; WasClosed, set by Window_Closed, keeps a
        /// dialog the user already closed from being closed again.
        /// </summary>
        private void TimerTick()
        {
            while (this.Seconds > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(1));
                this.Seconds--;
            }

            if (!this.WasClosed)
            {
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    this.Close();
                }));
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            this.WasClosed = true;
        }

        private void Scroll_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // When the content fits in the viewport there is nothing to scroll, so both buttons
            // are dimmed and no animation starts.
            if(this.ScrollVwr.ViewportHeight >= ScrollVwr.ExtentHeight)
            {
                this.DownBtn.Opacity = 0.6;
                this.UpBtn.Opacity = 0.6;
                return;
            }

            Button btn = sender as Button;
            if (btn != null)
            {
                double amount = 100;
                TimeSpan duration = TimeSpan.FromSeconds(0.25);
                // A press in one direction always re-enables the opposite button, since there is
                // now room to move back.
                if(btn == UpBtn)
                {
                    amount *= -1;
                    this.DownBtn.Opacity = 1;

                }
                else
                {
                    this.UpBtn.Opacity = 1;
                }
                // Forces a layout pass so VerticalOffset and the extent match the current content
                // before the start value is read.
                this.ScrollVwr.UpdateLayout();
                double from = this.ScrollVwr.VerticalOffset;
                var animate = new System.Windows.Media.Animation.DoubleAnimation
                {
                    Duration = duration,
                    From = from,
                    To = from + amount
                };
                System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard();
                storyboard.Children.Add(animate);
                System.Windows.Media.Animation.Storyboard.SetTarget(animate, ScrollVwr);
                System.Windows.Media.Animation.Storyboard.SetTargetProperty(animate, new System.Windows.PropertyPath(ScrollAnimation.VerticalOffsetProperty));
                storyboard.Begin();


                // Tests the animation's target rather than the live offset, because the storyboard
                // has only just begun. With ExtentHeight 500 and ViewportHeight 300 the largest
                // offset is 200, so pressing Down at offset 100 targets 200 and dims Down.
                if (animate.To <= 0 || animate.To >= (this.ScrollVwr.ExtentHeight - this.ScrollVwr.ViewportHeight))
                {
                    btn.Opacity = 0.6;
                }
                else
                {
                    btn.Opacity = 1;
                }

            }
        }

        private void ScrollVwr_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the wheel event handled keeps it from going further, leaving the buttons as
            // the way to scroll.
            e.Handled = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Only Down is dimmed here when the content fits; Up's starting opacity comes from
            // outside this handler.
            if(ScrollVwr.ViewportHeight >= ScrollVwr.ExtentHeight)
            {
                DownBtn.Opacity = 0.6;
            }
        }
    }
}
