/*
 * Shows a phone-entry page that fills a masked template "8 (9**) *** - ** - **" with digits and
 * raises onControlButtonClick for playback, offer, next and back actions. The constructor prefills
 * the mask from the current game's number, or from the logged-in player's. An on-screen
 * DigitKeyboard is added only for guests. OnKeyboardClick rewrites the mask one star at a time.
 * PhoneNumber parses the displayed text back into a number, and the Next button is dimmed until
 * that number has 10 digits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BellaTro;
using BellaTro.Static;
using GUIModel.Model;
using System.Linq;
using BellaTro.Enums;
using ui.advert.NormeVo.Controls;
using ui.advert.NormeVo.Helpers;

namespace ui.advert.NormeVo
{
    /// <summary>
    /// Логика взаимодействия для Phone.xaml
    /// </summary>
    public partial class Phone : Page, ui.Shared.PageInterfaces.IPage
    {
        private bool NineClicked { get; set; }
        public event Action<NormeVoControlButton> onControlButtonClick;
        public event Action<ui.Shared.Structs.NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<ui.Shared.Structs.ControlButton> OnControlButtonClick;
        public event Action<GUIElement> OnUIElementClick;
        public LotterySound Sound { get; private set; }
        private bool CaptionWasPlayed { get; set; }

        /// <summary>
        /// Sound is set before the event is raised so a handler can read which sound to play.
        /// </summary>
        private void PlaySound(LotterySound sound)
        {
            this.Sound = sound;
            ControlButtonClick(NormeVoControlButton.PlaySound);
        }

        public long PhoneNumber
        {
            get
            {
                long number = 0;
                // Strips the mask literals and the remaining stars, so "8 (916) 123 - 45 - 67"
                // parses to 9161234567. A partly filled mask such as "8 (91*) ..." yields 91.
                // Unparseable text leaves 0.
                long.TryParse(PhoneTxt.Text.ToString().Replace("8 (",string.Empty).Replace(") ", string.Empty).Replace(" - ",string.Empty).Replace("*", string.Empty), out number);

                return number;
            }
        }

        private readonly string EmptyPhoneTemplate = "8 (9**) *** - ** - **";
        public Phone():base()
        {
            InitializeComponent();

            LoteryImageLoader.SetImage(this.LogoImg, "button//Logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.ExitImg, "button//Back.png", Visibility.Visible, false);

            // A logged-in player's stored number is used when the game has none yet.
            if (LotteryCurrentGame.PhoneNumber == 0 && LotteryPlayer.LoggedIn)
                LotteryCurrentGame.PhoneNumber = LotteryPlayer.PhoneNumber;

            // Logged-in players only see their number: no keyboard is added, and OnKeyboardClick
            // also returns early for them.
            if (LotteryPlayer.LoggedIn)
            {
                CaptText.Text = "Ваш номер телефона:";
                BotText.Text = string.Empty;
                this.ContentGrd.Margin = new Thickness(172, 0, 172, 0);
            }

            else
            {
                // Guests get a 345-pixel second column holding a digit keyboard that spans four
                // rows.
                ContentGrd.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(345, GridUnitType.Pixel) });
                var kbrd = new DigitKeyboard();
                kbrd.OnKeyboardClick += OnKeyboardClick;
                ContentGrd.Children.Add(kbrd);
                kbrd.SetValue(Grid.ColumnProperty, 1);
                kbrd.SetValue(Grid.RowSpanProperty, 4);
            }

            if (LotteryCurrentGame.PhoneNumber > 0)
            {
                // The prefilled number already supplies the leading 9, so a later 9 press is
                // treated as a normal digit.
                NineClicked = true;

                var numberStr = (LotteryCurrentGame.PhoneNumber).ToString();
                int numberindex;

                this.PhoneTxt.Text = string.Empty;
                numberindex = 0;

                // Every digit of the stored number, including its leading 9, fills star positions
                // in order. For example, 9161234567 becomes "8 (916) 123 - 45 - 67".
                var template = EmptyPhoneTemplate.Replace('9', '*');
                for (int i = 0; i < template.Length; i++)
                {
                    var chr = template[i];
                    if(chr == '*' && numberindex < numberStr.Length)
                    {
                        this.PhoneTxt.Text += numberStr[numberindex];
                        numberindex++;
                    }
                    else
                        this.PhoneTxt.Text += chr;
                }
            }

            else
            {
                NineClicked = false;
                this.PhoneTxt.Text = EmptyPhoneTemplate;
            }

            // Ten digits means the mask is complete, so Next is shown fully opaque; otherwise it
            // is dimmed to 0.6.
            if (this.PhoneNumber.ToString().Length == 10)
            {
                this.NextButton.Opacity = 1;
            }

            else
                this.NextButton.Opacity = 0.6;


        }

        private void ControlButtonClick(NormeVoControlButton cb)
        {
            if (onControlButtonClick != null)
                onControlButtonClick(cb);
        }

        private void OnKeyboardClick(string obj)
        {
            if (LotteryPlayer.LoggedIn)
                return;

            string tempStr = PhoneTxt.Text.ToString();

            // Delete turns the last digit back into a star. Index 3 is the fixed 9 after "8 (", so
            // neither it nor the leading 8 can be removed.
            if (obj == "delete")
            {
                var lastIndex = tempStr.LastIndexOfAny("1234567890".ToCharArray());

                if (lastIndex > 3)
                {
                    tempStr = tempStr.Substring(0, lastIndex) + "*" + tempStr.Substring(lastIndex + 1);
                }
            }

            else if (obj == "clear")
            {
                tempStr = EmptyPhoneTemplate;
                NineClicked = false;
            }

            else //обработка цифр
            {
                var index = tempStr.ToString().IndexOf('*');

                if (index != -1)
                {
                    // The template already shows a 9, so the first 9 press is swallowed and only
                    // sets the flag. After any other first digit, a 9 fills a star like any other
                    // digit.
                    if (obj == "9" && !NineClicked)
                    {
                        this.NineClicked = true;
                        return;
                    }

                    this.NineClicked = true;
                    
                    tempStr = tempStr.ToString().Substring(0, index) + obj + tempStr.ToString().Substring(index + 1);
                }

                if(tempStr.ToString().IndexOf('*') == -1)
                {
                    this.NextButton.Opacity = 1;
                }
            }

            // Opacity is recomputed from the final text so that delete and clear also dim Next
            // again.
            if (tempStr.ToString().Contains("*"))
            {
                NextButton.Opacity = 0.6;
            }

            else
                NextButton.Opacity = 1;

            PhoneTxt.Text = tempStr;
        }
        
        private void Offer_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Offer);
        }

        private void Next_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Next is raised only once the parsed number has exactly 10 digits.
            if (this.PhoneNumber.ToString().Length == 10)
            {
                ControlButtonClick(NormeVoControlButton.Next);
            }
        }

        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Back);
        }
    }

}
