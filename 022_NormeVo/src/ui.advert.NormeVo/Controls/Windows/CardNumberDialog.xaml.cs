/*
 * Collects a payment card number in a modal window through an on-screen keyboard. The number is
 * shown in hyphenated groups of four, a card brand is highlighted from the first digit, and the
 * Next button stays dimmed until the length is within MinLen..MaxLen. The constructor starts a
 * background countdown that closes the window after 120 seconds unless Window_Closed has already
 * set WasClosed. Next sets DialogResult to true, after which callers read CardNumber.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using BellaTro.Static;
using System.Windows.Threading;
using ui.advert.NormeVo.Helpers;

namespace ui.advert.NormeVo.Controls.Windows
{
    public partial class CardNumberDialog : Window
    {
        #region Properties

        /// <summary>
        /// Accepted digit-count range; CardNumber, the Next button's opacity and Next_MouseDown all
        /// check against both bounds.
        /// </summary>
        int MinLen { get { return 13; } }
        int MaxLen { get { return 19; } }

        /// <summary>
        /// Remaining seconds of the idle countdown, decremented once per second by TimerTick on a
        /// background thread.
        /// </summary>
        int Seconds { get; set; }
        /// <summary>
        /// Set by Window_Closed so the countdown does not close a window that is already closed.
        /// </summary>
        bool WasClosed { get; set; }

        string CardString { get; set; }

        string CardNumberTemplate { get { return ""; } }

        public string CardNumber
        {
            // Gives the typed digits only when their count lies in MinLen..MaxLen, otherwise an
            // empty string, so a caller can test for emptiness.
            get
            {
                if (string.IsNullOrEmpty(CardString) || CardString.Length < MinLen || CardString.Length > MaxLen)
                    return string.Empty;
                return CardString;
            }
        }

        #endregion

        public CardNumberDialog()
        {
            InitializeComponent();

            LoteryImageLoader.SetImage(LogoImg, "button//logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(ExitImg, "button//back.png", Visibility.Visible, false);

            LoteryImageLoader.SetImage(VisaImg, "card//Visa.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(MastercardImg, "card//Mastercard.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(MaestroImg, "card//Maestro.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(MirImg, "card//Mir.png", Visibility.Visible, false);

            NextButton.Opacity = 0.6;

            CommissionTxt.Text = NormeVoCommission.CardText;

            // The keyboard sends "delete", "clear" or the text to append.
            keyboard.OnKeyboardClick += OnKeyboardClick;

            CardNumberTxt.Text = CardString = CardNumberTemplate;

            Seconds = 120;
            // Runs TimerTick on a thread-pool thread so its one-second sleeps do not block the UI.
            new Action(TimerTick).BeginInvoke(null, null);
        }

        #region HelperMethods

        private void OnKeyboardClick(string obj)
        {
            if (obj == "delete")
            {
                // Cuts from the last digit onward, so "12345" becomes "1234"; with no digit found
                // nothing changes.
                int idx = CardString.LastIndexOfAny("1234567890".ToCharArray());
                if (idx >= 0)
                    CardString = CardString.Substring(0, idx);
            }
            else if (obj == "clear")
                CardString = CardNumberTemplate;
            else if (string.IsNullOrEmpty(CardString) || CardString.Length < MaxLen)
                CardString += obj;

            // Rebuilds the display with a hyphen before every fourth character, e.g. "12345678"
            // shows as "1234-5678".
            CardNumberTxt.Text = string.Empty;
            for (int i = 0; i < CardString.Length; i++)
            {
                if (i > 0 && i % 4 == 0)
                    CardNumberTxt.Text += "-";
                CardNumberTxt.Text += CardString[i].ToString();
            }

            // With fewer than four characters all logos are at full opacity; at exactly four all
            // are dimmed and one is lit by the first digit: 2 Mir, 4 Visa, 5 Mastercard, anything
            // else Maestro. Longer input keeps the choice made at four.
            if (string.IsNullOrEmpty(CardString) || CardString.Length < 4)
            {
                VisaImg.Opacity = MaestroImg.Opacity = MastercardImg.Opacity = MirImg.Opacity = 1;
            }
            else if (!string.IsNullOrEmpty(CardString) && CardString.Length == 4)
            {
                VisaImg.Opacity = MaestroImg.Opacity = MastercardImg.Opacity = MirImg.Opacity = 0.3;

                if (CardString.StartsWith("2"))
                    MirImg.Opacity = 1;
                else if (CardString.StartsWith("4"))
                    VisaImg.Opacity = 1;
                else if (CardString.StartsWith("5"))
                    MastercardImg.Opacity = 1;
                else
                    MaestroImg.Opacity = 1;
            }

            // Next is dimmed exactly when CardNumber would be empty.
            if (string.IsNullOrEmpty(CardString) || CardString.Length < MinLen || CardString.Length > MaxLen)
                NextButton.Opacity = 0.6;
            else
                NextButton.Opacity = 1;
        }

        #endregion

        #region UIEvents

        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The length checks are repeated here so a click on the dimmed button does nothing.
            if (!string.IsNullOrEmpty(CardString) && CardString.Length >= MinLen)
            {
                if (CardString.Length > MaxLen)
                    return;

                this.DialogResult = true;
                this.Close();
            }
        }

        private void Exit_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        void TimerTick()
        {
            // Key presses do not reset Seconds, so the limit counts from when the window opened.
            while (Seconds > 0 )
            {
                Thread.Sleep(TimeSpan.FromSeconds(1));
                Seconds--;
            }
            // Close has to run on the UI thread, so it is queued through the Dispatcher.
            if (!WasClosed)
                this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
                {
                    this.Close();
                }));
        }

        void Window_Closed(object sender, EventArgs e)
        {
            WasClosed = true;
        }
        #endregion

    }
}
