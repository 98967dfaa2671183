/*
 * Login dialog for a phone number and a six-digit PIN, typed on an on-screen keyboard into masked
 * templates where '*' marks an empty slot. Each key press fills the first '*', or with delete puts
 * one back. The phone string gets input until it is full, and then the PIN radio button is
 * selected automatically. Next accepts only a full 10-digit number and PIN. A background countdown
 * closes the window after 120 seconds unless it was already closed.
 */
namespace ui.advert.NormeVo.Controls.Windows
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using ui.advert.NormeVo.Helpers;
    using System.Windows.Controls;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Диалоговое окно ввода пин-кода пользователя
    /// </summary>
    public partial class LoginDialog : Window
    {
        /// <summary>
        /// Remaining seconds before the dialog closes itself; the background countdown decrements
        /// it once per second.
        /// </summary>
        private int Seconds { get; set; }

        /// <summary>
        /// Set by the Closed handler so the countdown does not try to close an already closed
        /// window.
        /// </summary>
        private bool WasClosed { get; set; }

        /// <summary>
        /// Tracks whether the first 9 press in phone mode has been consumed, since the template
        /// already shows the 9 of the operator code.
        /// </summary>
        private bool NineClicked { get; set; }

        private string PhoneString { get; set; }

        private string PinString { get; set; }

        private Label ActiveLabel { get; set; }
        
        private string PhoneNumberTemplate
        {
            get
            {
                return "8 (9**) *** - ** - **";
            }            
        }

        private string PinCodeTemplate { get; set; }

        private int PinLength
        {
            get
            {
                return 6;
            }
        }

        public long PhoneNumber
        {
            get
            {
                try
                {
                    // Stripping the mask turns "8 (912) 345 - 67 - 89" into "9123456789"; any
                    // remaining '*' makes the conversion throw, so an incomplete number yields 0.
                    return Convert.ToInt64(PhoneString.Replace("8 (", string.Empty).Replace(") ", string.Empty).Replace(" - ", string.Empty));
                }
                catch
                {
                    return 0;
                }
                
            }
        }

        public string PinCode
        {
            get
            {
                // An unfinished PIN gives an empty string, so the length check in Next fails.
                if (PinString.Contains("*"))
                {
                    return string.Empty;
                }
                return PinString.Replace(" ", string.Empty);
            }
        }

        public LoginDialog()
        {
            this.InitializeComponent();
            // Six " *" pairs give the PIN template, one slot per digit with spaces between.
            for (var i = 0; i < PinLength; i++)
            {
                PinCodeTemplate += " *";                
            }
            PinCodeTemplate.TrimStart();
            LoteryImageLoader.SetImage(this.LogoImg, @"button//logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.ExitImg, @"button//back.png", Visibility.Visible, false);
            this.keyboard.OnKeyboardClick += new Action<string>(this.OnKeyboardClick);
            this.LoginTxt.Text = this.PhoneString = this.PhoneNumberTemplate;
            this.PasswordTxt.Text = this.PinString = this.PinCodeTemplate;
            this.Seconds = 120;

            Action action = new Action(this.TimerTick);
            // Runs the countdown on a thread-pool thread so the UI thread is not blocked.
            action.BeginInvoke(null, null);
        }
                
        private void OnKeyboardClick(string obj)
        {
            var current = this.PhoneString;
            // Lowest index delete may clear: in the phone template the fixed 9 sits at index 3, so
            // "8 (9" can never be erased; for the PIN, min -1 allows any digit.
            var min = 3;
            if (this.PasswordRadio.IsChecked == true)
            {
                current = this.PinString;
                min = -1;
            }

            if (obj == "delete")
            {
                var index = current.LastIndexOfAny("1234567890".ToCharArray());
                if (index > min)
                {
                    current = current.Substring(0, index) + "*" + current.Substring(index + 1);
                }
            }
            else if (obj == "clear")
            {
                if (this.PasswordRadio.IsChecked == true)
                {
                    current = this.PinCodeTemplate;
                }
                else
                {
                    current = this.PhoneNumberTemplate;
                    this.NineClicked = false;
                }                
            }
            else
            {
                var index = current.IndexOf('*');
                if (index != -1)
                {
                    // The first 9 typed in phone mode before any other digit is ignored, which
                    // matches the 9 already printed in the template.
                    if (obj == "9" && this.NineClicked == false && this.LoginRadio.IsChecked == true)
                    {
                        this.NineClicked = true;
                        return;
                    }
                    if (this.LoginRadio.IsChecked == true)
                    {
                        this.NineClicked = true;
                    }
                    current = current.Substring(0, index) + obj + current.Substring(index + 1);
                }                                                   
            }

            if (this.PasswordRadio.IsChecked == true)
            {
                
                PinString = current;
                // The PIN is shown masked, with each digit drawn as X.
                PasswordTxt.Text = Regex.Replace(PinString, "[\\d-]", "X");
            }
            else
            {
                this.LoginTxt.Text = this.PhoneString = current;
                // Once the phone number has no empty slots, input moves to the PIN field.
                if(this.PhoneString.IndexOf('*') == -1)
                {
                    this.PasswordRadio.IsChecked = true;
                }
            }

            // The Next button looks enabled only when both strings are complete.
            if (this.PhoneString.IndexOf('*') == -1 && this.PinString.IndexOf('*') == -1)
            {
                this.NextButton.Opacity = 1d;
            }
            else
            {
                this.NextButton.Opacity = 0.6;
            }
        }

        private void Next_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {            
            // Both values must be complete: a partial phone number converts to 0, whose string is
            // not 10 characters long.
            if (this.PinCode.Length == this.PinLength
                && this.PhoneNumber.ToString().Length == 10)
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void Exit_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void TimerTick()
        {
            while (this.Seconds > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(1));
                this.Seconds--;
            }

            // The window is closed on the UI thread through the Dispatcher because this loop runs
            // on a worker thread.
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
    }
}
