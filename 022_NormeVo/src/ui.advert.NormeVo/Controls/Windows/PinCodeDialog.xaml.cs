/*
 * Collects a fixed-length PIN from an on-screen keyboard. The entry is kept as a template of
 * space-separated slots, with '*' marking an empty slot. Each key press fills the first '*', turns
 * the last digit back into '*', or resets to the template; it then redraws the masked text and
 * dims the next button until every slot is filled. PinCode strips the spaces once the entry is
 * full, and the next button accepts only that complete code. A background countdown closes the
 * window after sixty seconds unless Window_Closed has set WasClosed.
 */
using System;
using System.Threading;
using System.Text.RegularExpressions;

using System.Windows;
using System.Windows.Input;

using ui.advert.NormeVo.Helpers;

namespace ui.advert.NormeVo.Controls.Windows
{
    /// <summary>
    /// Interaction logic for PinCodeDialog.xaml
    /// </summary>
    public partial class PinCodeDialog : Window
    {
        private int Seconds { get; set; }

        private bool WasClosed { get; set; }

        private string PinString { get; set; }

        private string PinCodeTemplate { get; set; }

        /// <summary>
        /// Empty while any slot is still '*'; for length 3 with 1, 2 and 3 entered, " 1 2 3" yields
        /// "123".
        /// </summary>
        public string PinCode
        {
            get
            {
                if ( PinString.Contains( "*" ) )
                {
                    return string.Empty;
                }

                return PinString.Replace( " ", string.Empty );
            }
        }

        private int PinLength { get; set; }

        /// <summary>
        /// The template is built before InitializeComponent; the property starts null, and string
        /// concatenation treats that as empty, so length 6 gives " * * * * * *".
        /// </summary>
        public PinCodeDialog( int length = 6, string caption = "Введите Ваш пароль:" )
        {
            PinLength = length;
            for ( int i = 0; i < PinLength; i++ )
            {
                PinCodeTemplate += " *";
            }

            InitializeComponent( );

            LoteryImageLoader.SetImage( LogoImg, "button//logo.png", Visibility.Visible );
            LoteryImageLoader.SetImage( ExitImg, "button//back.png", Visibility.Visible );

            NextButton.Opacity = 0.6;

            CaptionTxt.Text = caption;

            keyboard.OnKeyboardClick += OnKeyboardClick;

            PinCodeTxt.Text = PinString = PinCodeTemplate;

            Seconds = 60;
            new Action( TimerTick ).BeginInvoke( null, null );
        }

        private void OnKeyboardClick( string obj )
        {
            string pin = PinString;
            int notFound = -1;
            if ( obj == "delete" )
            {
                ///Delete last number
                int rowLastIndex = pin.LastIndexOfAny( "1234567890".ToCharArray( ) );

                // Deletes undo entries from the right; with no digits entered the string is left
                // unchanged.
                if ( rowLastIndex > notFound )
                {
                    pin = pin.Substring( 0, rowLastIndex ) + "*" + pin.Substring( rowLastIndex + 1 );
                }
            }
            else if ( obj == "clear" )
            {
                pin = PinCodeTemplate;
            }
            else
            {
                // Any other key text goes into the first empty slot; presses after every slot is
                // full are ignored.
                int freeIndex = pin.IndexOf( '*' );
                if ( freeIndex != -1 )
                {
                    pin = pin.Substring( 0, freeIndex ) + obj + pin.Substring( freeIndex + 1 );
                }
            }

            PinString = pin;

            // Digits and hyphens are shown as X, while placeholders and spaces show as they are,
            // so " 1 2 * *" displays as " X X * *".
            PinCodeTxt.Text = Regex.Replace( PinString, @"[\d-]", "X" );

            // Opacity only signals readiness; the button stays clickable, and Next_MouseDown
            // checks again.
            if ( PinString.IndexOf( '*' ) == -1 )
            {
                NextButton.Opacity = 1;
            }
            else
            {
                NextButton.Opacity = 0.6;
            }
        }

        private void Next_MouseDown( object sender, MouseButtonEventArgs e )
        {
            // PinCode is empty until every slot is filled, so with length 6 only a complete
            // six-character entry passes.
            if ( PinCode.Length == PinLength )
            {
                DialogResult = true;
                Close( );
            }
        }

        private void Exit_MouseDown( object sender, MouseButtonEventArgs e )
        {
            Close( );
        }

        /// <summary>
        /// Same wait-then-close pattern as the confirm dialog, but with a sixty-second wait.
        /// </summary>
        private void TimerTick( )
        {
            /// Ждем 1 минуту
            while ( Seconds > 0 )
            {
                Thread.Sleep( TimeSpan.FromSeconds( 1 ) );
                Seconds--;
            }

            if ( !WasClosed )
            {
                // Posted through the Dispatcher because this loop runs off the UI thread.
                Dispatcher.BeginInvoke( (ThreadStart)( ( ) => { Close( ); } ) );
            }
        }

        private void Window_Closed( object sender, EventArgs e )
        {
            WasClosed = true;
        }
    }
}
