/*
 * Result page that shows a header, a message and one QR code per lottery fiscal check. When no
 * checks are given, the QR area and the Email button are hidden. Next and Email clicks are passed
 * to subscribers through onControlButtonClick.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using BellaTro.Enums;
using System.Windows.Media.Animation;
using System.Windows;
using ui.advert.NormeVo.Helpers;
using ui.advert.NormeVo.Controls;
using ui.Shared.Structs;
using GUIModel.Model;


namespace ui.advert.NormeVo
{
    /// <summary>
    /// Interaction logic for result.xaml
    /// </summary>
    public partial class Result : Page, ui.Shared.PageInterfaces.IPage
    {
        public event Action<NormeVoControlButton> onControlButtonClick;
        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<ControlButton> OnControlButtonClick;
        public event Action<GUIElement> OnUIElementClick;

        /// <summary>
        /// Null rather than empty when the constructor gets no checks, so readers must test for
        /// null.
        /// </summary>
        public List<LotteryFiscalCheck> Checks { get; private set; }

        public Result(string header, string message, List<LotteryFiscalCheck> checks)
        {
            InitializeComponent();

            HeaderTxt.Text = header;
            MessageTxt.Text = message;

            LoteryImageLoader.SetImage(LogoImg, "button//Logo.png", System.Windows.Visibility.Visible, false);
            LoteryImageLoader.SetImage(BackImg, "button//Back.png", System.Windows.Visibility.Visible, false);

            // A null list and an empty list both take the else branch.
            if (checks != null && checks.Count > 0)
            {
                Checks = checks;
                foreach (var item in checks)
                {
                    QrPnl.Children.Add(new QRCode(item));
                }
            }
            else
            {
                Checks = null;
                // Hidden, not Collapsed, so the hidden elements still keep their layout space.
                QrBrdr.Visibility = System.Windows.Visibility.Hidden;
                EmailBtn.Visibility = QrPnl.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void ControlButtonClick(NormeVoControlButton cb)
        {
            // With no subscriber, the click is dropped.
            if (onControlButtonClick != null)
            {
                onControlButtonClick(cb);
            }
        }

        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Next);
        }

        private void Email_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The Email button is hidden when there are no checks, and this check also blocks the
            // event in that case.
            if (Checks != null && Checks.Count > 0)
            {
                ControlButtonClick(NormeVoControlButton.Email);
            }
        }
    }
}
