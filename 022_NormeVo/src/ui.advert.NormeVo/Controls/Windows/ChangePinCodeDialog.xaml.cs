/*
 * Collects a new PIN on an on-screen keypad. The PIN is typed twice into two masked fields. The
 * dialog reports it once both entries are full and equal. Each keypad click edits the field whose
 * radio button is checked. Each entry starts as a template of spaced asterisk slots, and digits
 * fill these from left to right. A background loop counts down 120 seconds and then closes the
 * window through the dispatcher, unless the Closed handler has already set WasClosed; callers read
 * NewPinCode after DialogResult is true.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ui.advert.NormeVo.Helpers;

namespace ui.advert.NormeVo.Controls.Windows
{
    public partial class ChangePinCodeDialog
    {
        #region General
        private int Seconds { get; set; }
        private bool WasClosed { get; set; }
        private string Pin1String { get; set; }
        private string Pin2String { get; set; }
        private System.Windows.Controls.Label ActiveLabel { get; set; }
        private string PinCodeTemplate { get; set; }
        private int PinLength { get { return 6; } }

        /// <summary>
        /// Returns the digits with the slot spaces stripped, so " 1 2 3 4 5 6" in both fields gives
        /// "123456". Returns an empty string while either entry has an unfilled slot or the two
        /// entries differ.
        /// </summary>
        public string NewPinCode
        {
            get
            {
                if (Pin1String.Contains("*") ||
                    Pin2String.Contains("*") ||
                    Pin1String != Pin2String)
                    return string.Empty;
                return Pin1String.Replace(" ", string.Empty);
            }
        }
        public ChangePinCodeDialog()
        {
            InitializeComponent();
            
            WarningTxt.Visibility = Visibility.Hidden;
            LoteryImageLoader.SetImage(LogoImg, "button//logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(ExitImg, "button//back.png", Visibility.Visible, false);
           
            // Adds one " *" pair per digit, so the six-slot template is " * * * * * *", twelve
            // characters.
            for (var n = 0; n < PinLength; n++)
                PinCodeTemplate += " *";
            PinCodeTemplate.TrimStart(new char[]{});

            NextButton.Opacity = 0.6;
            keyboard.OnKeyboardClick += OnKeyboardClick;
            Pin1Txt.Text = Pin2Txt.Text = Pin1String = Pin2String = PinCodeTemplate;
            Seconds = 120;
            // Runs TimerTick on a thread-pool thread, so its one-second sleeps stay off the UI
            // thread.
            new Action(TimerTick).BeginInvoke(null, null);
            
        }

        /// <summary>
        /// "delete" turns the rightmost digit back into an asterisk, and "clear" restores the
        /// template. Any other key replaces the first asterisk, so "5" on " 1 * * * * *" gives " 1
        /// 5 * * * *". A full entry ignores further digits.
        /// </summary>
        private void OnKeyboardClick(string obj)
        {

            string s = Pin1String;

            if (Pin2Radio.IsChecked == true)
                s = Pin2String;

            int lastIndex = -1;

            if (obj == "delete")
            {
                lastIndex = s.LastIndexOfAny("1234567890".ToCharArray());
                if (lastIndex > -1)
                {
                    s = s.Substring(0, lastIndex) + "*" + s.Substring(lastIndex + 1);
                }
            }
            else if (obj == "clear")
            {
                s = PinCodeTemplate;
            }
            else
            {
                int index = s.IndexOf('*');
                if (index != -1)
                {
                    lastIndex = s.LastIndexOfAny("0123456789".ToCharArray());
                    s = s.Substring(0, index) + obj + s.Substring(index + 1);
                }

            }
            if (Pin1Radio.IsChecked == true)
            {
                Pin1String = s;
                // Every digit is shown as X, so only the number of digits entered is visible. Once
                // the first entry has no asterisk left, input moves to the second field.
                Pin1Txt.Text = Regex.Replace(Pin1String, @"[\d-]", "X");

                if (s.IndexOf('*') == -1)
                    Pin2Radio.IsChecked = true;
            }
            else
            {
                Pin2String = s;
                Pin2Txt.Text = Regex.Replace(Pin2String, @"[\d-]", "X");    
            }



            // Next stays dimmed until both entries are full; whether they match is checked only
            // when Next is pressed.
            if (Pin1String.Contains("*") || Pin2String.Contains("*"))
            {
                NextButton.Opacity = 0.6;
            }
            else
            {
                NextButton.Opacity = 1;
            }

        }

       
        #endregion

        #region Buttons
        /// <summary>
        /// Does nothing while either entry is incomplete. Full but different entries play the
        /// Warning storyboard instead of closing.
        /// </summary>
        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!Pin1String.Contains("*") && !Pin2String.Contains("*"))
            {
                if (string.IsNullOrEmpty(NewPinCode))
                {
                    ((Storyboard)this.FindResource("Warning")).Begin(WarningTxt);
                    return;
                }
                this.DialogResult = true;
                this.Close();
            }
        }
        private void Exit_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
        #endregion
        #region Timer

        /// <summary>
        /// Close is sent through the Dispatcher because window methods must run on the thread that
        /// owns the window.
        /// </summary>
        private void TimerTick()
        {
            while (Seconds > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(1));
                Seconds -= 1;
            }
            if (!WasClosed)
                this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(Close));
        }

        #endregion

        private void Window_Closed(object sender, EventArgs e)
        {
            WasClosed = true;

        }
         
       

        
    }
}
