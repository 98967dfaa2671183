/*
 * A confirmation window that closes itself after two minutes unless it is closed first. The next
 * button closes it with DialogResult true, and the back button closes it without setting a result.
 * The countdown runs on a background delegate, and Window_Closed sets WasClosed so the timer skips
 * its own Close call.
 */
using System;
using System.Threading;

using System.Windows;
using System.Windows.Input;

using ui.advert.NormeVo.Helpers;

namespace ui.advert.NormeVo.Controls.Windows
{
    /// <summary>
    /// Interaction logic for ConfirmDialog.xaml
    /// </summary>
    public partial class ConfirmDialog : Window
    {
        private int Seconds { get; set; }

        private bool WasClosed { get; set; }

        public ConfirmDialog( )
        {
            InitializeComponent( );

            LoteryImageLoader.SetImage( LogoImg, "button//logo.png", Visibility.Visible );
            LoteryImageLoader.SetImage( ExitImg, "button//back.png", Visibility.Visible );

            Seconds = 120;
            // Delegate BeginInvoke runs TimerTick on a thread-pool thread, so the one-second
            // sleeps don't block the UI.
            new Action( TimerTick ).BeginInvoke( null, null );
        }

        private void TimerTick( )
        {
            /// Ждем 2 минуты
            while ( Seconds > 0 )
            {
                Thread.Sleep( TimeSpan.FromSeconds( 1 ) );
                Seconds--;
            }

            // Checked only after the full wait, because the loop keeps sleeping even if the window
            // is already gone.
            if ( !WasClosed )
            {
                // Close has to run on the window's own thread, so it is posted through the
                // Dispatcher.
                Dispatcher.BeginInvoke( (ThreadStart)( ( ) => { Close( ); } ) );
            }
        }

        private void Window_Closed( object sender, EventArgs e )
        {
            WasClosed = true;
        }

        private void ButtonBack_PreviewMouseDown( object sender, MouseButtonEventArgs e )
        {
            Close( );
        }

        private void ButtonNext_PreviewMouseDown( object sender, MouseButtonEventArgs e )
        {
            // Back and timeout leave the result unset, so this is the only path that reports true.
            DialogResult = true;
            Close( );
        }
    }
}
