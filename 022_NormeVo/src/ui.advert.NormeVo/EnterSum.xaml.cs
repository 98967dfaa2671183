/*
 * A lottery ticket payment page. The host gives it the required and maximum amounts, the running
 * inserted amount and card-reader status messages, and the page redraws the paid, remaining or
 * change figures. Clicks on Next, Back and the card button are checked against timers and
 * card-payment state before being raised as navigation events for the host. Sounds go out through
 * the same event, with the chosen sound left in a public property. SetPaymentSize should come
 * before SetSum, because the remainder and change are computed from FixedSum.
 */
namespace ui.advert.NormeVo
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Windows;
	using Core.Control.Statuses;
	using Core.Finances.Commissions.Model;
	using GUIModel.Model;
	using GUIModel.Model.ProviderModel;
	using BellaTro.Static;
	using ui.advert.NormeVo.Helpers;
	using ui.Shared.PageInterfaces;
	using ui.Shared.Structs;
	using ControlButton=ui.Shared.Structs.ControlButton;

	/// <summary>
	/// Interaction logic for EnterSum.xaml
	/// </summary>
	public partial class EnterSum : IEnterMoneyPage, IConfirmationPage
	{
		#region Events

		public event Action<NavigationBarButton> OnNavigationBarButtonClick;

		public event Action<ControlButton> OnControlButtonClick;

		public event Action<GUIElement> OnUIElementClick;

		#endregion
		// -----------------------------------------------------

		#region Other

		private Provider Provider { get; set; }
		private decimal AllSum { get; set; }
		private decimal Sum { get; set; }
		private decimal FixedSum { get; set; }
		private decimal MaximumSum { get; set; }

		/// <summary>
		/// Counts how many times Next was refused for an underpaid amount. After two refusals, a
		/// third press is let through.
		/// </summary>
		private int TryAttempt { get; set; }
		/// <summary>
		/// Ensures the completion sound plays at most once, the first time the inserted amount
		/// reaches FixedSum.
		/// </summary>
		private bool AllSumEntered { get; set; }

		public LotterySound Sound { get; private set; }

		private DateTime EnterTime { get; set; }

		// сумма, которую надо ввести
		public int RemainSum { get; private set; }

		// На карте выполняется оплата
		private bool CardPaymentInProgress { get; set; }
		/// <summary>
		/// Time the bank operation started. An in-progress card payment blocks Next and Back only
		/// within three minutes of this.
		/// </summary>
		private DateTime CardReadTime { get; set; }
		/// <summary>
		/// Time the card payment finished. Next is ignored for three seconds after it.
		/// </summary>
		private DateTime CardPayTime { get; set; }

		#endregion
		// -----------------------------------------------------
		#region Init

		public EnterSum()
		{
			InitializeComponent();
			EnterTime = DateTime.Now;
			// Back-dated so the time guards don't block at start: ten minutes is past the
			// three-minute window, and minus three seconds is already past the three-second block.
			CardReadTime = DateTime.Now.AddMinutes(-10);
			CardPayTime = DateTime.Now.AddSeconds(-3);

			CardButton.Visibility = WaitCircle.Visibility = Visibility.Hidden;
			LoteryImageLoader.SetImage(LogoImg, "button//Logo.png");
			LoteryImageLoader.SetImage(BackImg, "button//Back.png");

			CardPaymentInProgress = false;
			AllSumEntered = false;
			TryAttempt = 0;
		}

		#endregion
		// -----------------------------------------------------
		#region InterfaceMethods

		public void Dispose()
		{
		}

		public void Return()
		{
			// BeginInvoke runs the work on the page's dispatcher thread, so this may be called
			// from any thread.
			Dispatcher.BeginInvoke(new ThreadStart(() => { 
				if (OnNavigationBarButtonClick != null)
					OnNavigationBarButtonClick(NavigationBarButton.Menu); }));
		}

		public void ShowCashlessButton()
		{
			Dispatcher.BeginInvoke(new ThreadStart(() =>
			{
				CardButton.Visibility = Visibility.Visible;
				WaitCircle.Visibility = Visibility.Hidden;
			}));
		}

		public void SetAllSum(decimal value)
		{
			if (value != 0)
			{
				NextButton.Opacity = 1;
				// Back is dimmed unless a logged-in player's balance delta covers the amount, the
				// same rule Back_MouseDown enforces.
				if (!(LotteryPlayer.LoggedIn && value <= Math.Abs(LotteryPlayer.BalanceDelta)))
					BackBtn.Opacity = 0.6;
			}
			AllSum = value;
		}

		public void SetSum(decimal value)
		{
			WaitCircle.Visibility = CardButton.Visibility = Visibility.Hidden;
			if (StatusWrapper.InCommonStatus(StatusEnum.HasCashless))
				CardButton.Visibility = Visibility.Visible;
			CardButton.Opacity = 0.6;
			CardTxt.Text = "Оплатить картой";

			Sum = value;
			PaymentTxt.Text = Convert(value).ToString();

			// Rounded up to whole units: FixedSum 100 and value 37.5 give 62.5, so 63. At or above
			// FixedSum this is zero or negative, and change is shown instead.
			RemainSum = (int)Math.Ceiling(FixedSum - value);
			if (RemainSum >= 1)
			{
				RemainTxt.Text = Convert(RemainSum).ToString();
				// Если работает картоприёмник
				if (StatusWrapper.InCommonStatus(StatusEnum.HasCashless))
				{
					CardTxt.Text = string.Format("Оплатить {0}Р картой", RemainSum);
					// если не происходит оплата на картоприёмнике
					if (!CardPaymentInProgress)
						CardButton.Opacity = 1;
				}
			}
			else
			{
				RemainCaptn.Text = "Сдача:";
				// Change is the overpayment, e.g. 120 inserted against 100 shows 20.
				RemainTxt.Text = Convert(value - FixedSum).ToString();
			}

			if (!AllSumEntered && value >= FixedSum)
			{
				AllSumEntered = true;
				// выиграли не полную сумму
				if (LotteryPlayer.BalanceDelta < value)
					PlaySound(LotterySound.Complete);
			}

			// Once one more coin of the largest nominal could push the total past MaximumSum, the
			// host is told to stop accepting money.
			if ((value + NormeVoLimit.MaxCoinNominal) > MaximumSum && OnNavigationBarButtonClick != null)
				OnNavigationBarButtonClick(NavigationBarButton.DeactivateAccept);

		}

		// Дисплей для отображения информации о состоянии картоприёмников
		public void SetCashlessText(string text)
		{
			if (StatusWrapper.InCommonStatus(StatusEnum.HasCashless))
			{
				CashlessTxt.Text = text;
				((System.Windows.Media.Animation.Storyboard)FindResource("LongWarning")).Begin(CashlessTxt);

				// Matches exact display strings. Any other text falls through and clears the
				// in-progress flag, so Next and Back are no longer held.
				switch (text)
				{
					case "Связываемся с банком. Ожидайте завершения операции...": // продажа началась
						CardButton.Visibility = Visibility.Hidden;
						WaitCircle.Visibility = Visibility.Visible;
						CardPaymentInProgress = true;
						CardReadTime = DateTime.Now;
						return;
					case "Оплата картой завершена": // банковская операция удалась
						CardPaymentInProgress = false;
						CardPayTime = DateTime.Now;
						return;
				}
				CardPaymentInProgress = false;
			}
		}

		// Устанавливаем сумму комиссии
		public void SetCommission(decimal value)
		{
		}	// В лотерее учитывать эти договоренности не требуется.

		public void SetPaymentSize(decimal fixSum, decimal maxSum)
		{
			FixedSum = fixSum;
			MaximumSum = maxSum;
			RemainTxt.Text = Convert(fixSum).ToString();
			FullPaymentTxt.Text = Convert(fixSum).ToString();
		}

		public void SetCommissionText(List<CommissionTextDescription> lines, bool showCommission)
		{
		}	// это не нужно

		public void SetProvider(ProviderElement provider)
		{
			Provider = provider.Provider;
		}

		public void SetFormattedNumber(string number)
		{
		}	// не используется

		public void SetFields(Dictionary<string, string> fields)
		{
		}	// не используется


		#endregion
		// -----------------------------------------------------
		#region DecimalConvert

		private decimal Convert(decimal value)
		{
			decimal res = value;
			try
			{
				// Whole values are cast through int so they print without decimals: 100.00m
				// becomes "100", while 37.5 stays 37.5. If the cast overflows, the catch returns
				// the value unchanged.
				if (Math.Truncate(value) == value) res = (int)value;
			}
			catch { }
			return res;
		}

		#endregion
		// -----------------------------------------------------
		#region Actions

		private void Next_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// На полторы сек, для получения введённой суммы
			if (EnterTime.AddSeconds(1.5) >= DateTime.Now) return;
			// Next is also ignored for 1.5 seconds after the page opens and for three seconds
			// after a card payment completes.
			if (CardPayTime.AddSeconds(3) >= DateTime.Now) return;

			if (CardPaymentInProgress && CardReadTime.AddMinutes(3) >= DateTime.Now)
			{
				WarningTxt.Text = "Выполняется оплата картой. Пожалуйста подождите.";
				((System.Windows.Media.Animation.Storyboard)FindResource("Warning")).Begin(WarningTxt);
				return;
			}

			// An underpaid Next only shows a warning on the first two presses. The third press
			// proceeds even though the ticket will not be bought.
			if ((FixedSum - Sum > 0) && TryAttempt < 2)
			{
				TryAttempt++;
				WarningTxt.Text = "Сумма меньше необходимой. Билет куплен не будет";
				((System.Windows.Media.Animation.Storyboard)FindResource("Warning")).Begin(WarningTxt);
				return;
			}
			if (OnNavigationBarButtonClick != null)
				OnNavigationBarButtonClick(NavigationBarButton.Next);
		}

		public void ShowWaitGrid()
		{
		}

		private void Back_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (CardPaymentInProgress && CardReadTime.AddMinutes(3) >= DateTime.Now)
			{
				WarningTxt.Text = "Выполняется оплата картой. Пожалуйста подождите.";
				((System.Windows.Media.Animation.Storyboard)FindResource("Warning")).Begin(WarningTxt);
				return;
			}
			// Back is allowed only if nothing was inserted, or if a logged-in player's balance
			// delta covers the inserted sum.
			if (Sum == 0 || (LotteryPlayer.LoggedIn && Sum <= Math.Abs(LotteryPlayer.BalanceDelta)))
				if (OnNavigationBarButtonClick != null)
					OnNavigationBarButtonClick(NavigationBarButton.Back);
		}

		private void Card_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Acts only while something remains to pay, no card payment is running, and cashless
			// is available. The button is dimmed to show it was pressed.
			if (RemainSum > 0 && !CardPaymentInProgress && StatusWrapper.InCommonStatus(StatusEnum.HasCashless))
			{
				CardButton.Opacity = 0.6;
				OnNavigationBarButtonClick(NavigationBarButton.CardPay);
			}
		}
		#endregion

		private void PlaySound(LotterySound sound)
		{
			// Set before raising the event so the handler can read which sound to play.
			Sound = sound;
			if (OnNavigationBarButtonClick != null)
				OnNavigationBarButtonClick(NavigationBarButton.Sound);
		}

	}
}
