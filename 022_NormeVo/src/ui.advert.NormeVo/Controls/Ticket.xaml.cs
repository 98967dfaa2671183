/*
 * Builds one ticket card from a TicketHelper in the constructor. It sets the image, the draw
 * label, the ticket number and key, and a countdown to the draw, then picks either a win button or
 * a loss message from the result code. The ticket ID is stored in the Tag of the open and win
 * buttons. The two mouse handlers read it back and raise the matching event, so subscribers get
 * the ID without holding the helper.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Animation;

using System.Windows;
using System.Windows.Controls;

using BellaTro.Enums;
using BellaTro.Helpers;

using ui.advert.NormeVo.Helpers;

namespace ui.advert.NormeVo.Controls
{
    /// <summary>
    /// Interaction logic for Ticket.xaml
    /// </summary>
    public partial class Ticket : UserControl
    {
        /// <summary>
        /// Raised with the ticket ID from the win button's Tag, which is set only when ResultCode
        /// is 0.
        /// </summary>
        public event Action<long> OnTicketGetWinClick;
        /// <summary>
        /// Raised with the ticket ID from the open button's Tag; that button is collapsed unless
        /// the ticket is closed and its result code is neither 3 nor 4.
        /// </summary>
        public event Action<long> OnTicketOpenClick;

        public Ticket( TicketHelper ticket )
        {
            InitializeComponent( );

            LoteryImageLoader.SetImage( GameImg, "ticket//" + ticket.TicketImage, Visibility.Visible );

            /// Количество игр в тираже
            if ( !GameHelper.ItsBingoGame( ticket.GameType ) )
                DrawNumberTxt.Text = "Первый тираж № " + ticket.DrawNumber.ToString( );
            else
                DrawNumberTxt.Text = "Тираж № " + ticket.DrawNumber.ToString( );

            TicketNumberTxt.Text = ticket.TicketNumber.ToString( );
            TicketKeyTxt.Text = ticket.TicketID.ToString( );

            // Current UTC time is converted through TimeHelper.MoscowTime before subtracting; the
            // span is zero or negative once the draw time has passed.
            TimeSpan sumTime = ticket.DrawTime - TimeHelper.MoscowTime( DateTime.UtcNow );
            // Cleared first because none of the three ranges below match a non-positive span, so a
            // past draw shows no time.
            DrawTimeTxt.Text = String.Empty;

            // Minutes is a truncated component, so 59.9 minutes left shows 59.
            if ( sumTime.TotalMinutes > 0 && sumTime.TotalMinutes < 60 )
                DrawTimeTxt.Text = string.Format( "через {0}мин.", sumTime.Minutes );

            if ( sumTime.TotalMinutes >= 60 && sumTime.TotalHours < 24 )
            {
                // For example, 2h 0m left shows hours only, while 2h 15m shows both parts; Hours
                // is below 24 in this branch.
                if ( sumTime.Minutes == 0 )
                    DrawTimeTxt.Text = string.Format( "через {0}ч.", sumTime.Hours );
                else
                    DrawTimeTxt.Text = string.Format( "через {0}ч. {1}мин.", sumTime.Hours, sumTime.Minutes );
            }

            // A day or more away shows the draw's day and month name instead of a countdown.
            if ( sumTime.TotalHours >= 24 )
            {
                DrawTimeTxt.Text = string.Format( "{0:dd MMMM}", ticket.DrawTime );
            }

            WinTxt.Text = ticket.Message;
            // Only a visible open button gets the ID in its Tag.
            if ( !ticket.Closed || ticket.ResultCode == 3 || ticket.ResultCode == 4 )
            {
                OpenBtn.Visibility = Visibility.Collapsed;
            }
            else
            {
                OpenBtn.Tag = ticket.TicketID;
            }

            // Hidden rather than Collapsed keeps each element's layout space when it is swapped
            // out.
            switch ( ticket.ResultCode )
            {
                case 0:
                    WinBtn.Visibility = Visibility.Visible;
                    LooseTxt.Visibility = Visibility.Hidden;

                    WinBtn.Tag = ticket.TicketID;
                    // This overrides the Message set above; a WinSum of 150.5 renders as 150.5 and
                    // 150 renders as 150.
                    WinTxt.Text = string.Format( "Получить\r\n{0:0.##} Р", ticket.WinSum );
                    break;
                default:
                    WinBtn.Visibility = Visibility.Hidden;
                    LooseTxt.Visibility = Visibility.Visible;
                    LooseTxt.Text = ticket.Message;
                    break;
            }
        }

        private void Lottery_MouseDown( object sender, System.Windows.Input.MouseButtonEventArgs e )
        {
            Button obj = sender as Button;
            if ( obj != null && obj.Tag != null && OnTicketGetWinClick != null )
            {
                // The cast unboxes the Tag that the constructor set from TicketID.
                OnTicketGetWinClick( (long)obj.Tag );
            }
        }

        private void Open_MouseDown( object sender, System.Windows.Input.MouseButtonEventArgs e )
        {
            Button obj = sender as Button;
            (FindResource( "Hide" ) as Storyboard).Begin( obj );

            // The Hide storyboard is started on the sender before the event is raised.
            if ( obj != null && obj.Tag != null && OnTicketOpenClick != null )
            {
                OnTicketOpenClick( (long)obj.Tag );
            }
        }
    }
}
