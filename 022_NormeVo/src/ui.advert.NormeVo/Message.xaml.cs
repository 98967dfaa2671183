/*
 * Shows a header and message text in a WPF page, with logo and back images loaded through
 * LoteryImageLoader; a mouse press on the element wired to Next_MouseDown raises
 * onControlButtonClick with NormeVoControlButton.Next.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using BellaTro.Enums;
using GUIModel.Model;
using ui.advert.NormeVo.Helpers;

namespace ui.advert.NormeVo
{
    /// <summary>
    /// Страница вывода сообщения.
    /// </summary>
    public partial class Message : Page, IPage
    {
        public Message(string header, string message)
        {
            // Must run before the assignments below, because it creates HeaderTxt, MessageTxt,
            // LogoImg and BackImg from the XAML.
            InitializeComponent();

            HeaderTxt.Text = header;
            MessageTxt.Text = message;

            LoteryImageLoader.SetImage(this.LogoImg, "button//Logo.png", Visibility.Visible);
            LoteryImageLoader.SetImage(this.BackImg, "button//Back.png", Visibility.Visible);
        }

        #region IPage Members

        /// <summary>
        /// Событие нажатия кнопки на странице
        /// </summary>
        public event Action<NormeVoControlButton> onControlButtonClick;
        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<ControlButton> OnControlButtonClick;
        public event Action<GUIElement> OnUIElementClick;
        #endregion


        private void ControlButtonClick(NormeVoControlButton cb)
        {
            // With no subscribers the event field is null, and invoking it would throw
            // NullReferenceException.
            if (onControlButtonClick != null)
            {
                onControlButtonClick(cb);
            }
        }

        /// <summary>
        /// Any mouse button reports Next, whatever the sender.
        /// </summary>
        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Next);
        }

    }
}
