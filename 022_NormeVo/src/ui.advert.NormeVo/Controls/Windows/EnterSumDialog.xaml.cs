/*
 * Collects an amount from an on-screen keypad and returns it through Sum once Next sets
 * DialogResult to true. Each key press rewrites SumString. Sum rounds the text down to a multiple
 * of Nominal when one is given, then is checked against the From–To range, which sets the Next
 * button's opacity and decides whether Next accepts. A background countdown started in the
 * constructor closes the window after 60 seconds unless Window_Closed has already set WasClosed,
 * and key presses do not restart it.
 */
namespace ui.advert.NormeVo.Controls.Windows
{
   using System;
   using System.Threading;
   using System.Windows;
   using System.Windows.Input;
   using ui.advert.NormeVo.Helpers;

   /// <summary>
   /// Interaction logic for EnterSumDialog.xaml
   /// </summary>
   public partial class EnterSumDialog: Window
   {

      private int Seconds
      {
         get; set;
      }

      private bool WasClosed
      {
         get; set;
      }

      private string SumString
      {
         get;
         set;
      }


      private string SumTemplate
      {
         get
         {
            return string.Empty;
         }
      }

      /// <summary>
      /// Parses the typed text and rounds it down to a multiple of Nominal, e.g. "1234" with
      /// Nominal 100 gives 1234 - 34 = 1200; unparseable or empty text gives 0.
      /// </summary>
      public decimal Sum
      {
         get
         {
            decimal value;
            if (!decimal.TryParse(SumString, out value))
               value = 0;
            else if (Nominal > 0)
               value -= value % Nominal;
            return value;
         }
      }

      private decimal From { get; set; }

      private decimal To { get; set; }

      private int Nominal { get; set; }

      public EnterSumDialog(decimal sumFrom, decimal sumTo, int fixedNominal = 0)
      {
         this.InitializeComponent();
         From = sumFrom;
         To = sumTo;
         Nominal = fixedNominal;
         LoteryImageLoader.SetImage(LogoImg, "button//logo.png", Visibility.Visible, false);
         LoteryImageLoader.SetImage(ExitImg, "button//back.png", Visibility.Visible, false);
         NextButton.Opacity = 0.6D;
         if (Nominal > 0)
         {
            PrefixTxt.Text = string.Format("Значение от {0:0.##} до {1:0.##}, кратное {2}", From, To, Nominal);
         }
         else
         {
            PrefixTxt.Text = string.Format("Допустимо значение от {0:0.##} до {1:0.##} Р", From, To);
         }


         keyboard.OnKeyboardClick += OnKeyboardClick;
         this.SumString = SumTemplate;
         this.SumTxt.Text = SumTemplate;
         this.Seconds = 60;
         new Action(this.TimerTick).BeginInvoke(null, null);
      }

      /// <summary>
      /// обработчик кнопки с клавиатуры
      /// </summary>
      /// <param name="obj">нажатая клавиша</param>
      private void OnKeyboardClick(string obj)
      {

         if (obj == "delete")
         {
            // Cuts the text at its last digit, dropping that digit and anything after it; on empty
            // text LastIndexOfAny returns -1 and nothing changes.
            var lastIndex = SumString.LastIndexOfAny("1234567890".ToCharArray());
            if (lastIndex >= 0)
               this.SumString = this.SumString.Substring(0, lastIndex);
         }
         else if (obj == "clear")
         {
            this.SumString = SumTemplate;
         }

         else if (string.IsNullOrEmpty(SumString) || SumString.Length < 5)
         {
            this.SumString += obj;
         }

         decimal value = 0;
         // An empty string fails TryParse, which leaves value at 0, so the label shows "0 P"
         // instead of a blank.
         if (decimal.TryParse(SumString, out value) || string.IsNullOrEmpty(SumString))
         {
            this.SumTxt.Text = string.Format("{0:N0} P", value);
         }
         else
         {
            this.SumTxt.Text = SumString + " P";
         }


         // Compares the rounded Sum, not the typed text, so with From 50 and Nominal 100, typing
         // 99 yields 0 and keeps Next dimmed.
         if(Sum >= From && Sum <= To)
         {
            NextButton.Opacity = 1;
         }
         else
         {
            NextButton.Opacity = 0.6D;
         }

      }

      private void Next_MouseDown(object sender, MouseButtonEventArgs e)
      {
         // Opacity alone does not block clicks, so the range is checked again before accepting.
         if(Sum >= From && Sum <= To)
         {
            this.DialogResult = true;
            this.Close();
         }
      }

      private void Exit_MouseDown(object sender, MouseButtonEventArgs e)
      {
         this.Close();
      }

      /// <summary>
      /// Runs on a thread-pool thread via the delegate's BeginInvoke, so Close must go through the
      /// Dispatcher; a timeout close leaves DialogResult unset and ShowDialog returns false.
      /// </summary>
      private void TimerTick()
      {
         while (this.Seconds > 0)
         {
            Thread.Sleep(TimeSpan.FromSeconds(1));
            this.Seconds--;
         }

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
