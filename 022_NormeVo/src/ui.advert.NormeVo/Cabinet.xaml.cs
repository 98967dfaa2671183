/*
 * Player cabinet page for a kiosk UI: it shows the balance and login phone, withdraws money as
 * cash, to a card or to a mobile account, changes the player's PIN, refreshes the balance and
 * shows money being inserted. The page does not carry out these operations itself. It collects
 * input through modal dialogs and stores the results in public properties (CashOutHlpr, PinHlpr,
 * Message, Sound). It then raises onControlButtonClick with a NormeVoControlButton code, and the
 * subscriber reads the matching property. SetCashout and DrawBalance do their work through the
 * page Dispatcher, so they can be called from any thread.
 */
using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.Static;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ui.advert.NormeVo.Controls.Windows;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.advert.NormeVo
{
	public partial class Cabinet : Page, IEnterMoneyPage, IConfirmationPage
	{
		#region Events
		/// <summary>
		/// Single outlet for every action of this page; raised through ControlButtonClick, which
		/// skips the call when nothing is subscribed.
		/// </summary>
		public event Action<NormeVoControlButton> onControlButtonClick;
		public event Action<NavigationBarButton> OnNavigationBarButtonClick;

		public event Action<ControlButton> OnControlButtonClick;
		public event Action<GUIModel.Model.GUIElement> OnUIElementClick;
		#endregion

		/// <summary>
		/// Each flow creates a new dialog instance and replaces the one stored here.
		/// </summary>
		public PinCodeDialog PinDlg { get; set; }
		public ChangePinCodeDialog ChangePinDlg { get; set; }
		public EnterSumDialog SumDlg { get; set; }
		public PhoneNumberDialog PhoneDlg { get; set; }
		public CardNumberDialog CardDlg { get; set; }

		#region Property
		/// <summary>
		/// Construction time; Exit clicks within two seconds of it are ignored.
		/// </summary>
		DateTime EnterTime { get; set; } = DateTime.Now;
		int HopperNominal { get; set; }
		int DispenserNominal { get; set; }
		/// <summary>
		/// True from a RefreshBalance request until the next DrawBalance, so repeated refresh
		/// clicks send one UpdateBalance request.
		/// </summary>
		bool BalanceAlreadyUpdate { get; set; } = false;

		/// <summary>
		/// These stay null until a flow succeeds; the subscriber reads PinHlpr on ChangePinCode and
		/// CashOutHlpr on CashOut.
		/// </summary>
		public PinCodeHelper PinHlpr { get; private set; } = null;
		public CashOutHelper CashOutHlpr { get; private set; } = null;
		public WinHelper WinHlpr { get; private set; } = null;
		/// <summary>
		/// Set just before raising NormeVoControlButton.Message so the subscriber can display it.
		/// </summary>
		public string Message { get; private set; }

		public LotterySound Sound { get; private set; }
		bool CaptionWasPlayed { get; set; } = false;
		/// <summary>
		/// Stores the sound first, because the PlaySound subscriber reads it from the Sound
		/// property.
		/// </summary>
		void PlaySound(LotterySound sound)
		{
			this.Sound = sound;
			ControlButtonClick(NormeVoControlButton.PlaySound);
		}
		#endregion

		#region Initialize
		public Cabinet()
		{
			InitializeComponent();
			BalanceAlreadyUpdate = false;
			EnterTime = DateTime.Now;

			WinHlpr = null;
			CashOutHlpr = null;
			PinHlpr = null;

			// Shown once here; later balance changes come through DrawBalance.
			BalanceTxt.Text = LotteryPlayer.BalanceString;

			LoteryImageLoader.SetImage(LogoImg, "button//Logo.png", Visibility.Visible);
			LoteryImageLoader.SetImage(Logo2Img, "button//Logo.png", Visibility.Visible);

			LoteryImageLoader.SetImage(BackImg, "button//Back.png", Visibility.Visible);
			LoteryImageLoader.SetImage(RefreshBalanceImg, "button//Refresh.png", Visibility.Visible);

			LoteryImageLoader.SetImage(CabinetImg, "button//Cabinet.png", Visibility.Visible);
			LoteryImageLoader.SetImage(PaymentImg, "button//payment.png", Visibility.Visible);

			LoteryImageLoader.SetImage(PhoneImg, "button//Phone.png", Visibility.Visible);
			LoteryImageLoader.SetImage(CardImg, "button//Card.png", Visibility.Visible);
			LoteryImageLoader.SetImage(MoneyImg, "button//Money.png", Visibility.Visible);

			LoteryImageLoader.SetImage(TicketsImg, "button//WhiteTicket.png", Visibility.Visible);
			LoteryImageLoader.SetImage(PinCodeImg, "button//PinCode.png", Visibility.Visible);

			LoginTxt.Text = LotteryPlayer.PhoneString;
		}
		/// <summary>
		/// Called with the cash device state. If printing is disabled, the entered-sum text is
		/// hidden, and an empty hopper adds a low-coin note to the cash label before the buttons
		/// are prepared.
		/// </summary>
		public void SetCashout(bool printIsEnable, int hopperNominal, bool hopperIsEmpty, int dispenserNominal)
		{
			this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
			{
				if (!printIsEnable)
					EnterSumTxt.Visibility = Visibility.Hidden;

				this.HopperNominal = hopperNominal;
				this.DispenserNominal = dispenserNominal;
				MoneyTxt.Text = "Наличными";
				if (hopperIsEmpty)
					MoneyTxt.Text += "[Мало монет]";
				PrepareCashOut(true);
			}));
		}

		/// <summary>
		/// On the first run, each withdrawal button is tagged with its NormeVoCashoutType, which
		/// CashOut_MouseDown reads back. A button whose limit is not met is dimmed to 0.6 opacity,
		/// and nothing here restores it.
		/// </summary>
		private void PrepareCashOut(bool firstRun = false)
		{
			if (firstRun)
			{
				MoneyButton.Tag = NormeVoCashoutType.Money;
				CardButton.Tag = NormeVoCashoutType.Card;
				PhoneButton.Tag = NormeVoCashoutType.Mobile;
			}
			// With no hopper and a dispenser nominal of 500, the cash threshold becomes 500 if
			// MinCashoutBalance is lower; a balance of 300 then dims the cash button.
			int maxsum = NormeVoLimit.MinCashoutBalance;
			if (DispenserNominal > maxsum && HopperNominal <= 0)
				maxsum = DispenserNominal;
			if ((HopperNominal <= 0 && DispenserNominal <= 0) || LotteryPlayer.Balance < maxsum)
				MoneyButton.Opacity = 0.6;
			if (LotteryPlayer.Balance < NormeVoLimit.MinCashoutMobileSum)
				PhoneButton.Opacity = 0.6;
			if (LotteryPlayer.Balance < NormeVoLimit.MinCashoutCardSum)
				CardButton.Opacity = 0.6;
		}
		#endregion

		#region Button
		void ControlButtonClick(NormeVoControlButton cb) { if (onControlButtonClick != null)onControlButtonClick(cb); }
		
		private void Back_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ControlButtonClick(NormeVoControlButton.Back);
		}
		private void Exit_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Ignores exits in the first two seconds after the page is created.
			if (DateTime.Now.AddSeconds(-2) <= EnterTime) return;
			ControlButtonClick(NormeVoControlButton.Exit);
		}
		/// <summary>
		/// A sender that is not a tagged Button leaves the type Unknown, and the default branch
		/// returns without any action. A failed cast is swallowed.
		/// </summary>
		private void CashOut_MouseDown(object sender, MouseButtonEventArgs e)
		{
			#region Выбор действия
			NormeVoCashoutType type = NormeVoCashoutType.Unknown;
			string account = string.Empty;
			decimal sum = new decimal(0);
			decimal sumto = new decimal(0);
			try
			{
				Button b = sender as Button;
				if (b != null && b.Tag != null)
				{
					type = (NormeVoCashoutType)b.Tag;
				}
			}
			catch (Exception) { }

			switch (type)
			{
				case NormeVoCashoutType.Mobile:
					if (LotteryPlayer.Balance < NormeVoLimit.MinCashoutMobileSum) return;
					PhoneDlg = new PhoneNumberDialog(LotteryPlayer.PhoneNumber);
					// Accept is disabled while dialogs are open. Cancel paths raise
					// ActivateAccept, but error paths raise Message instead.
					ControlButtonClick(NormeVoControlButton.DeactivateAccept);
					if (PhoneDlg.ShowDialog() == true)
					{
						// Only a number whose text form has exactly 10 characters is accepted.
						if (PhoneDlg.PhoneNumber.ToString().Length != 10)
						{
							Message = "Веден неверный номер телефона";
							ControlButtonClick(NormeVoControlButton.Message);
							return;
						}
						account = PhoneDlg.PhoneNumber.ToString();
					}
					else
					{
						ControlButtonClick(NormeVoControlButton.ActivateAccept);
						return;
					}
					// The sum is bounded by the mobile minimum and the smaller of MaxCashoutSum
					// and the balance.
					SumDlg = new EnterSumDialog(
                        NormeVoLimit.MinCashoutMobileSum,
                        NormeVoLimit.MaxCashoutSum>LotteryPlayer.Balance ? LotteryPlayer.Balance : NormeVoLimit.MaxCashoutSum);
					break;
				case NormeVoCashoutType.Card:
					if (LotteryPlayer.Balance < NormeVoLimit.MinCashoutCardSum) return;
					CardDlg = new CardNumberDialog();
					ControlButtonClick(NormeVoControlButton.DeactivateAccept);
					if (CardDlg.ShowDialog() == true)
					{
						if (string.IsNullOrEmpty(CardDlg.CardNumber))
						{
							Message = "Веден неверный номер карты";
							ControlButtonClick(NormeVoControlButton.Message);
							return;
						}
						account = CardDlg.CardNumber;
					}
					else
					{
						ControlButtonClick(NormeVoControlButton.ActivateAccept);
						return;
					}
					SumDlg = new EnterSumDialog(
                        NormeVoLimit.MinCashoutCardSum,
                        NormeVoLimit.MaxCashoutSum > LotteryPlayer.Balance ? LotteryPlayer.Balance : NormeVoLimit.MaxCashoutSum);
					break;
				case NormeVoCashoutType.Money:
					// Returns silently when neither the hopper nor the dispenser has a nominal.
					if (HopperNominal <= 0 && DispenserNominal <= 0) return;
					account = LotteryPlayer.PhoneNumber.ToString();
					// A floored balance above the cap uses the cap. Otherwise a MinCashoutBalance
					// reserve is kept: with a reserve of 10 and a balance of 1234.56,
					// floor(1224.56) gives 1224.
					int maxsum = (int)Math.Floor(LotteryPlayer.Balance) > NormeVoLimit.MaxCashoutMoneySum ? NormeVoLimit.MaxCashoutMoneySum : (int)Math.Floor(LotteryPlayer.Balance - NormeVoLimit.MinCashoutBalance);
					int step = HopperNominal;
					if (HopperNominal > 0)
					{
						// Rounds down to whole coins; with a hopper nominal of 10, 1224 becomes
						// 1220. The dialog step uses the same nominal.
						maxsum -= maxsum % HopperNominal;
                    }
                    else
                    {
                        // DispenserNominal is positive here, because the check above returned when
                        // both nominals were non-positive.
                        maxsum -= maxsum % DispenserNominal;
                        step = DispenserNominal;
                    }
                    // The minimum is the hopper nominal when one exists, otherwise the dispenser
                    // nominal.
                    int minSum = 0;
					if (DispenserNominal > 0) minSum = DispenserNominal;
					if (HopperNominal > 0) minSum = HopperNominal;
					if (DispenserNominal > minSum && HopperNominal <= 0)
						minSum = DispenserNominal;
					// Example: dispenser 500, no hopper, 1224 rounds down to 1000, so the check
					// passes; a balance of 300 rounds to 0 and shows the message.
					if (maxsum < minSum)
					{
						Message = "Сумма средств недостаточна для вывода";
						ControlButtonClick(NormeVoControlButton.Message);
						return;
					}
					SumDlg = new EnterSumDialog(minSum, maxsum, step);
					// Cash has no account dialog, so accept is disabled only now, just before the
					// sum dialog opens.
					ControlButtonClick(NormeVoControlButton.DeactivateAccept);
					break;
				default:
					return;
			}
			// The sum dialog is shared by all three types; SumDlg was assigned in every branch
			// that gets here.
			if (SumDlg.ShowDialog() == true)
			{
				if (SumDlg.Sum <= new decimal(0))
				{
					Message = "Ведена некорректная сумма";
					ControlButtonClick(NormeVoControlButton.Message);
					return;
				}
				sum = SumDlg.Sum;
				// Card and mobile amounts pass through the commission helpers; for cash, the
				// amount sent equals the amount withdrawn.
				switch (type)
				{
					case NormeVoCashoutType.Mobile:
						sumto = NormeVoCommission.GetMobileAmountTo(sum);
						break;
					case NormeVoCashoutType.Card:
						sumto = NormeVoCommission.GetCardAmountTo(sum);
						break;
					default:
						sumto = sum;
						break;
				}
			}
			else
			{
				ControlButtonClick(NormeVoControlButton.ActivateAccept);
				return;
			}
			#endregion
			#region Проверка пароля
			string dlgText = "Введите Ваш пароль:";
			PinDlg = new PinCodeDialog(6, dlgText);
			if (PinDlg.ShowDialog() == true)
			{
				// The entered PIN is checked here against the cached LotteryPlayer.PinCode, before
				// any request is raised.
				if (PinDlg.PinCode != LotteryPlayer.PinCode)
				{
					Message = "Указан неверный пароль";
					ControlButtonClick(NormeVoControlButton.Message);
					return;
				}
			}
			else
			{
				ControlButtonClick(NormeVoControlButton.ActivateAccept);
				return;
			}
			#endregion

			// The subscriber handling CashOut reads account, sums and type from this helper.
			CashOutHlpr = new CashOutHelper(account, sum, sumto, type);
			ControlButtonClick(NormeVoControlButton.CashOut);

		}
		/// <summary>
		/// Verifies the current PIN, then asks for the new one, and raises ChangePinCode only after
		/// both checks pass.
		/// </summary>
		private void PinCode_MouseDown(object sender, MouseButtonEventArgs e)
		{
			#region Проверка пароля
			string dlgText = "Введите Ваш пароль:";
			PinDlg = new PinCodeDialog(6, dlgText);
			ControlButtonClick(NormeVoControlButton.DeactivateAccept);
			if (PinDlg.ShowDialog() == true)
			{
				if (PinDlg.PinCode != LotteryPlayer.PinCode)
				{
					Message = "Указан неверный пароль";
					ControlButtonClick(NormeVoControlButton.Message);
					return;
				}
			}
			else
			{
				ControlButtonClick(NormeVoControlButton.ActivateAccept);
				return;
			}
			#endregion

			ChangePinDlg = new ChangePinCodeDialog();
			if (ChangePinDlg.ShowDialog() == true)
			{
				// An empty NewPinCode is reported as a mismatch between the entry and its
				// repetition.
				if (string.IsNullOrEmpty(ChangePinDlg.NewPinCode))
				{
					Message = "Введенный пароль и его повторение не совпадают";
					ControlButtonClick(NormeVoControlButton.Message);
					return;
				}
				if (ChangePinDlg.NewPinCode == LotteryPlayer.PinCode)
				{
					Message = "Старый и новый пароли совпадают";
					ControlButtonClick(NormeVoControlButton.Message);
					return;
				}
				// Carries phone, old PIN and new PIN for the subscriber handling ChangePinCode.
				PinHlpr = new PinCodeHelper(
					LotteryPlayer.PhoneNumber,
					LotteryPlayer.PinCode,
					ChangePinDlg.NewPinCode);
				ControlButtonClick(NormeVoControlButton.ChangePinCode);
				return;
			}
			else
			{
				ControlButtonClick(NormeVoControlButton.ActivateAccept);
			}
		}
		private void GetWin_MouseDown(object sender, MouseButtonEventArgs e)
		{
		}
		#endregion

		#region IEnterMoneyPage Members

		/// <summary>
		/// Receives the running inserted total and ignores values of zero or less. The total
		/// replaces BalanceDelta rather than adding to it.
		/// </summary>
		public void SetAllSum(decimal value)
		{
			if (value > 0)
			{
				LotteryPlayer.BalanceDelta = value;
				EnterTxt.Text = string.Format("Вы внесли {0:N0} P", LotteryPlayer.BalanceDelta);
				// The wait overlay is revealed on the first positive total only.
				if (WaitGrd.Visibility == Visibility.Hidden)
				{
					WaitGrd.Visibility = EnterPnl.Visibility = Visibility.Visible;
				}
				// Stops accepting money once one more largest coin could exceed the limit: with
				// MaxEnterSum 15000 and MaxCoinNominal 10, a total of 14995 disables accept.
				if ((value + NormeVoLimit.MaxCoinNominal) > NormeVoLimit.MaxEnterSum)
				{
					ControlButtonClick(NormeVoControlButton.DeactivateAccept);
				}
			}
		}

        /// <summary>
        /// This and the following IEnterMoneyPage members do nothing on this page.
        /// </summary>
        public void SetSum(decimal value)
        {
            
        }

        public void SetCashlessText(string text)
        {
            
        }

        public void SetCommission(decimal value)
        {
            
        }

        public void SetPaymentSize(decimal fixSum, decimal maxSum)
        {
            
        }

        public void SetCommissionText(List<Core.Finances.Commissions.Model.CommissionTextDescription> lines, bool showCommission)
        {
            
        }

        public void SetProvider(GUIModel.Model.ProviderElement provider)
        {
            
        }

        public void SetFormattedNumber(string number)
        {
            
        }

        /// <summary>
        /// Отрисовка полей ввода
        /// </summary>
        /// <param name="fields">Key - field name, Value - field value</param>
        public void SetFields(Dictionary<string, string> fields)
        {
            
        }
        #endregion

		#region Base
		public void Dispose()
		{
		}
		#endregion

		#region Button
		/// <summary>
		/// Disables accept before asking the subscriber to change the balance.
		/// </summary>
		private void Confirm_MouseDown(object sender, MouseButtonEventArgs e)
		{
			ControlButtonClick(NormeVoControlButton.DeactivateAccept);
			onControlButtonClick(NormeVoControlButton.ChangeBalance);
		}
		#endregion
		#region Logic

		//Обновить баланс
		public void DrawBalance()
		{
			// Clearing the flag here allows the next RefreshBalance to send a new request.
			this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
			{
				BalanceTxt.Text = LotteryPlayer.BalanceString;
				BalanceAlreadyUpdate = false;
			}));
		}
		//Запросить у сервера обновление баланса
		public void RefreshBalance(bool force = false)
		{
			// The request goes out only if forced or if LotteryPlayer says an update is needed,
			// and only while no request is pending.
			if (force || LotteryPlayer.NeedUpdateBalance)
				if (!BalanceAlreadyUpdate)
				{
					BalanceAlreadyUpdate = true;
					ControlButtonClick(NormeVoControlButton.UpdateBalance);
				}
		}
		#endregion
		#region Mouse Down
		private void RefreshBalance_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// One-second spin of the refresh icon as feedback. The forced refresh skips the
			// NeedUpdateBalance check but still respects the pending flag.
			DoubleAnimation anim = new DoubleAnimation()
			{
				From = 0,
				To = 360,
				Duration = TimeSpan.FromSeconds(1)
			};
			transform.BeginAnimation(RotateTransform.AngleProperty, anim);
			RefreshBalance(true);
		}
		private void Tickets_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// The tickets button moves the flow on through the Next code.
			ControlButtonClick(NormeVoControlButton.Next);
		}
		#endregion
	}
}
