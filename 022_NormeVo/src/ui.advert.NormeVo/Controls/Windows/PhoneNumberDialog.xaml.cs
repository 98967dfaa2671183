/*
 * Builds a mobile number on the mask "8 (9**) *** - ** - **": each keypad digit fills the next
 * '*', and delete turns the last digit back into '*'. PhoneNumber strips the mask punctuation from
 * the displayed text and parses what is left, giving 0 while any '*' remains, and Next accepts
 * only a 10-digit result. NineClicked lets a first press of 9 be absorbed by the 9 already printed
 * in the mask. A number passed to the constructor is spread over the mask, and a background
 * countdown closes the window after 120 seconds unless it is already closed.
 */
namespace ui.advert.NormeVo.Controls.Windows
{
   using System.Threading;
   using System;
   using System.Windows;
   using System.Windows.Input;
   using BellaTro.Static;
   using ui.advert.NormeVo.Helpers;

   /// <summary>
   /// Interaction logic for PhoneNumberDialog.xaml
   /// </summary>
   public partial class PhoneNumberDialog : Window
   {

      private int Seconds
      {
         get; set;
      }

      private bool WasClosed
      {
         get; set;
      }

      private string PhoneNumberTemplate
      {
         get
         {
            return "8 (9**) *** - ** - **";
         }
      }

      private bool NineClicked
      {
         get;
         set;
      }

      public long PhoneNumber
      {
         get
         {
            try
            {
               // Example: "8 (912) 345 - 67 - 89" loses "8 (", ") " and " - " in turn and becomes
               // "9123456789"; any '*' left makes Convert throw, which is caught as 0.
               return Convert.ToInt64(this.PhoneTxt.Text.ToString().Replace("8 (", string.Empty).Replace(") ", string.Empty).Replace(" - ", string.Empty));
            }
            catch
            {
               return 0;
            }
         }
      }

      public PhoneNumberDialog(long defaultPhone = 0)
      {
         this.InitializeComponent();
         LoteryImageLoader.SetImage(LogoImg, "button//logo.png", Visibility.Visible, false);
         LoteryImageLoader.SetImage(ExitImg, "button//back.png", Visibility.Visible, false);
         keyboard.OnKeyboardClick += OnKeyboardClick;
         this.NineClicked = false;
         this.CommissionTxt.Text = NormeVoCommission.MobileText;
         if (defaultPhone > 0)
         {
            this.NineClicked = true;
            var strDefaultPhone = defaultPhone.ToString();
            this.PhoneTxt.Text = string.Empty;
            var index = 0;
            // Turning the mask's 9 into '*' lets the given number supply that digit too, so
            // 9123456789 lays out as "8 (912) 345 - 67 - 89"; extra digits are dropped and missing
            // ones leave '*'.
            var strTxt = this.PhoneNumberTemplate.Replace('9', '*');
            for (var i = 0; i < strTxt.Length; i++)
            {
               var item = strTxt[i];
               if (item == '*' && index < strDefaultPhone.Length)
               {
                  this.PhoneTxt.Text += strDefaultPhone[index];
                  index++;
               }
               else
               {
                  this.PhoneTxt.Text += item;
               }
            }
            if (this.PhoneTxt.Text.ToString().IndexOf('*') == -1)
            {
               this.NextButton.Opacity = 1;
            }
         }
         else
         {
            this.NineClicked = false;
            this.PhoneTxt.Text = this.PhoneNumberTemplate;
         }


         this.Seconds = 120;
         new Action(this.TimerTick).BeginInvoke(null, null);
      }

      /// <summary>
      /// обработчик кнопки с клавиатуры
      /// </summary>
      /// <param name="obj">нажатая клавиша</param>
      private void OnKeyboardClick(string obj)
      {
         string txtPhone = this.PhoneTxt.Text.ToString();
         // Index 3 is the mask's 9 just after "8 (", so delete never removes it or the leading 8.
         var firstIndex = 3;
         if (obj == "delete")
         {
            var lastIndex = txtPhone.LastIndexOfAny("1234567890".ToCharArray());
            if(lastIndex > firstIndex)
            {
               txtPhone = txtPhone.Substring(0, lastIndex) + "*" + txtPhone.Substring(lastIndex + 1);
            }
         }
         else if (obj == "clear")
         {
            txtPhone = this.PhoneNumberTemplate;
            this.NineClicked = false;
         }
         else
         {
            var index = txtPhone.IndexOf('*');
            if (index != -1)
            {
               // A 9 pressed before any other digit only confirms the printed 9 and fills no slot,
               // while any other first digit goes into the slot after it. Delete does not reset
               // NineClicked; only clear does.
               if (obj == "9" && this.NineClicked == false)
               {
                  this.NineClicked = true;
                  return;
               }
               else
               {
                  this.NineClicked = true;
                  txtPhone = txtPhone.Substring(0, index) + obj + txtPhone.Substring(index + 1);
               }
            }
         }
         this.PhoneTxt.Text = txtPhone;
         // Next looks enabled only once no '*' remains.
         if (txtPhone.IndexOf('*') == -1)
         {
            NextButton.Opacity = 1;
         }
         else
         {
            NextButton.Opacity = 0.6;
         }

      }

      private void Next_MouseDown(object sender, MouseButtonEventArgs e)
      {
         // PhoneNumber is 0 while the mask is incomplete, so this length check also refuses
         // partial input.
         if(PhoneNumber.ToString().Length == 10)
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
      /// Runs on a thread-pool thread, so Close is sent through the Dispatcher; a timeout close
      /// leaves DialogResult unset.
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
