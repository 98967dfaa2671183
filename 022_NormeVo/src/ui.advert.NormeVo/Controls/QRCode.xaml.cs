/*
 * Shows a fiscal check's caption and a QR image built from its QrString.
 */
using System;
using System.Windows.Controls;
using ui.advert.NormeVo.Helpers;
using GUIModel.Model;

namespace ui.advert.NormeVo.Controls
{
	/// <summary>Логика взаимодействия для QRCode.xaml</summary>
	public partial class QRCode : UserControl
	{
        public QRCode(LotteryFiscalCheck check)
        {
            InitializeComponent();
            try
            {
                // The controls are filled later on the dispatcher; an exception there is raised on
                // the dispatcher, outside this try.
                Dispatcher.BeginInvoke((Action)delegate
                {
                    HeadTxt.Text = check.Caption;
                    QrImg.Source = LotteryQrCode.QrImageBitmap(check.QrString);
                });
            }
            catch
            {
            }
        }
	}
}
