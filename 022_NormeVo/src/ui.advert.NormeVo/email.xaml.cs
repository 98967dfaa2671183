/*
 * Page that collects an email address from an on-screen keyboard, editing the text box directly
 * and revalidating it after every key by parsing it with MailAddress. A successful parse sets
 * EmailAddress and brightens Next. Next, Back and Offer clicks are reported to the hosting code
 * through onControlButtonClick as NormeVoControlButton values, and Next is forwarded only while
 * EmailAddress is non-null.
 */
using System;
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using GUIModel.Model;
using BellaTro.Enums;
using ui.advert.NormeVo.Controls;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.advert.NormeVo
{
    public partial class Email : Page, IPage
    {
        #region Interface implementation

        /// <summary>
        /// The only event this page raises; the other three are declared for IPage.
        /// </summary>
        public event Action<NormeVoControlButton> onControlButtonClick;

        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<ui.Shared.Structs.ControlButton> OnControlButtonClick;
        public event Action<GUIElement> OnUIElementClick;

        #endregion
        #region Properties

        public MailAddress EmailAddress { get; private set; }

        #endregion
        public Email()
        {
            InitializeComponent();

            EmailAddress = null;

            LoteryImageLoader.SetImage(LogoImg, "button//Logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(BackImg, "button//Back.png", Visibility.Visible, false);

            keyboard.OnKeyboardClick += OnKeyboardClick;
        }
        #region Events
        private void ControlButtonClick(NormeVoControlButton cb)
        {
            if (onControlButtonClick != null)
                onControlButtonClick(cb);
        }

        #endregion

        #region Methods

        /// <summary>
        /// PlaySound stores the sound here before raising PlaySound, so a handler reads it from
        /// this property.
        /// </summary>
        public LotterySound Sound { get; private set; }

        void PlaySound(LotterySound sound)
        {
            Sound = sound;
            ControlButtonClick(NormeVoControlButton.PlaySound);
        }

        private void OnKeyboardClick(string obj)
        {
            string newText = EmailTxt.Text.ToString();
            // Input stops at 64 characters, but delete always passes so an over-long text can
            // still be shortened.
            if (newText.Length < 64 || obj == "delete")
            {
                switch (obj)
                {
                    case ("delete"):
                        if (!string.IsNullOrEmpty(newText))
                            newText = newText.Substring(0, newText.Length - 1);
                        break;
                    case ("."):
                        // A dot is refused at the start, after another dot or right after '@',
                        // e.g. "a." followed by "." stays "a.".
                        if (!string.IsNullOrEmpty(newText) && newText[newText.Length - 1] != obj[0] && newText[newText.Length - 1] != '@')
                            newText += obj;
                        break;
                    case ("@"):
                        // Only one '@' is allowed, and not as the first character.
                        if (!string.IsNullOrEmpty(newText) && newText.IndexOf(obj[0]) == -1)
                            newText += obj;
                        break;
                    default:
                        newText += obj;
                        break;
                }
            }
            EmailTxt.Text = newText;

            // MailAddress throws on text it cannot parse; the catch turns that into a null
            // EmailAddress and a dimmed Next, so no exception leaves the handler.
            try
            {
                EmailAddress = new MailAddress(newText);
                NextButton.Opacity = 1;
            }
            catch
            {
                EmailAddress = null;
                NextButton.Opacity = 0.6;
            }

        }
        #endregion

        #region UI event handlers

        private void Offer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Offer);
        }

        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // While the address is invalid the dimmed Next button does nothing.
            if (EmailAddress != null)
                ControlButtonClick(NormeVoControlButton.Next);
        }

        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Back);
        }

        #endregion
    }
}
