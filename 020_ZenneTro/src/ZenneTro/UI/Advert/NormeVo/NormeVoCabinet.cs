/*
 * Runs the cabinet page for a lottery player who buys with cash. The constructor binds the
 * prepayment to provider "4050d" and the player's phone number, and tells the page which cashout
 * devices can be used. Inicialize and DownloadComplete reset the sums and turn on the acceptors.
 * Button events from the page pass through one switch that moves to other pages, refreshes the
 * balance on a background thread or starts a cashout. The static LotteryPlayer.BalanceDelta is
 * shared state: a cash-in consumes it, and SaveCurrentBalance registers any leftover as a payment
 * before the page is left.
 */
#region using

using System;
using System.Threading;
using ZenneTro.UI.Advert.NormeVo.Helpers;
using ZenneTro.UI.Base.Implementations;
using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.RequestResponse;
using BellaTro.Static;
using GUIModel.Logic;
using ui.advert.NormeVo;
using ui.advert.NormeVo.Helpers;

#endregion

namespace ZenneTro.UI.Advert.NormeVo
{
	/// <summary>
	/// кабинет лотерейного игрока-покупателя
	/// </summary>
	internal class NormeVoCabinet : BaseEnterMoneyPage<Cabinet>
	{
		#region props

		/// <summary>
		/// получение истории
		/// </summary>
		private Thread TicketsThread { get; set; }

		/// <summary>
		/// получение баланса
		/// </summary>
		private Thread BalanceThread { get; set; }

		/// <summary>
		/// плеер музыки
		/// </summary>
		private LotteryMusicPlayer MusicPlayer { get; set; }

		#endregion

		#region ctor

		/// <summary>
		/// Sets BalanceDelta to 0 when the page is built, so a delta left from an earlier screen is
		/// dropped rather than registered here.
		/// </summary>
		public NormeVoCabinet(App app)
			: base(app)
		{
			this.MusicPlayer = new LotteryMusicPlayer(app.SoundsIsOn);
			BellaTro.Static.LotteryPlayer.BalanceDelta = 0;
			this.Application.Prepayment.Clear();

			// The same provider id is used again in the ActivateAccept branch and in
			// SaveCurrentBalance, and its MaxSum is capped at NormeVoLimit.MaxEnterSum.
			var provider = GUIModelWrapper.GetProviderById("4050d");
			provider.Provider.MaxSum = NormeVoLimit.MaxEnterSum;
			this.Application.Prepayment.Provider = provider;
			this.Application.Prepayment.Requisites = LotteryPlayer.PhoneNumber.ToString();
			this.Page = new Cabinet();
            // Every button on the page is handled through Page_onControlButtonClick.
            this.Page.onControlButtonClick += this.Page_onControlButtonClick;

			// The hopper values stay 0 and false unless a hopper exists with a positive nominal.
			// For example, a hopper with nominal 10 that is empty gives (10, true).
			var hopperNominal = 0;
			var hopperIsEmpty = false;
			if (app.CoinHopper != null && app.CoinHopper.Nominal > 0)
			{
				hopperNominal = app.CoinHopper.Nominal;
				hopperIsEmpty = app.CoinHopper.IsEmpty;
			}

			var dispCasseteNominal = 0;
            // Only cassette index 0 of the dispenser is checked. With no dispenser, or a zero
            // nominal, 0 is passed.
            if (app.Dispenser != null && app.Dispenser.CasseteNominal(0) > 0)
			{
				dispCasseteNominal = app.Dispenser.CasseteNominal(0);
			}

			this.Page.SetCashout(
				Application.PrintingIsAvailable, 
				hopperNominal, 
				hopperIsEmpty, 
				dispCasseteNominal);
		}
		#endregion

		/// <summary>
		/// инициализация
		/// </summary>
		public override void Inicialize()
		{
			// Clears the commission and sets the allowed payment range from 1 to MaxEnterSum. It
			// also zeroes the total, sum and commission shown on the page, and runs again on every
			// ActivateAccept.
			Core.Finances.Commissions.CommissionsWrapper.ClearCommission();
			this.Page.SetProvider(Application.Prepayment.Provider);
			this.Page.SetPaymentSize(1m, BellaTro.Static.NormeVoLimit.MaxEnterSum);
			this.Page.SetAllSum(0);
			this.Page.SetSum(0);
			this.Page.SetCommission(0);
		}

		/// <summary>
		/// обновить баланс
		/// </summary>
		private void UpdateBalance()
		{
            try
            {
                // Runs on BalanceThread. It sends a ChangeSum request for an amount of 0, so the
                // server reports the current balance without changing it. Any exception is
                // swallowed, so the old balance is kept and DrawBalance still runs.
                if (LotteryPlayer.LoggedIn)
                {
                    //добавляем нули для получения актуальной информации о балансе
                    var requestStr = NormeVoRequestBuilder.PlayerAddSummRequest(LotteryPlayer.PhoneNumber, 0);
                    using (var response = new NormeVoResponseParser(
                        this.Application.WebService.SendNormeVoPlayerRequest(NormeVoPlayerRequest.ChangeSum, requestStr))) 
					{
                        // Only RESULT 0 applies the returned BALANCE. Any other code leaves the
                        // local balance as it was.
                        if (response.GetInteger("RESULT") == 0)
                        LotteryPlayer.ChangeBalance(response.GetDecimal("BALANCE"));
                    }
                }
            }
            catch(Exception)
            {                
            }
			
			this.Page.DrawBalance();
		}

		/// <summary>
		/// страница загрузилась
		/// </summary>
		public override void DownloadComplete()
		{
			// The bill and coin acceptors are switched on only when receipt printing is available.
			// Otherwise no cash can be entered on this page.
			if (Application.PrintingIsAvailable)
			{
				Application.ActivateBillAcceptor();
				Application.ActivateCoinAcceptor();
			}
			
			this.Page.RefreshBalance(false);
		}

		/// <summary>
		/// время жизни страницы
		/// </summary>
		public override int TimeOnPage
		{
			get { return 180; }
		}

		/// <summary>
		/// обработка даннных полученных от страницы
		/// </summary>
		/// <param name="cb"></param>
        private void Page_onControlButtonClick(NormeVoControlButton cb)
        {
            //не обрабатываем во врерия внесения
            if (Application.BillAcceptor != null && Application.BillAcceptor.IsBusy)
            {
                // While the bill acceptor is busy, every button is ignored except
                // DeactivateAccept, and even that turns off only the coin acceptor. This keeps
                // navigation from happening in the middle of a note insert.
                if (cb == NormeVoControlButton.DeactivateAccept)
                {                    
                    this.Application.DeactivateCoinAcceptor();
                }
                
                return;
            }

			switch (cb)
			{
				case NormeVoControlButton.DeactivateAccept:
                    this.Application.DeactivateBillAcceptor();
                    this.Application.DeactivateCoinAcceptor();
					break;
				case NormeVoControlButton.ActivateAccept:

					//в случае обновления страницы - проверим обновился ли номер телефона
					//он мог быть перезаписан, если до кабинета юзер не авторизовался
					Application.Prepayment.Provider = GUIModelWrapper.GetProviderById("4050d");
					Application.Prepayment.Requisites = LotteryPlayer.PhoneNumber.ToString();
					// Runs Inicialize and then DownloadComplete, the same order as the first load,
					// so the sums are reset before the acceptors are switched on again.
					this.Inicialize();
					this.DownloadComplete();
					break;
				case NormeVoControlButton.ChangeBalance:

					if (LotteryPlayer.LoggedIn && LotteryPlayer.BalanceDelta > 0)
					{
						// The delta is copied and zeroed before moving to NormeVoCashIn, so a
						// later SaveCurrentBalance will not register it a second time. For
						// example, a delta of 150 is passed to NormeVoCashIn and the static value
						// becomes 0.
						var balanceDelta = LotteryPlayer.BalanceDelta;
						LotteryPlayer.BalanceDelta = 0;
						this.Application.CurrentPageType = new NormeVoCashIn(this.Application, balanceDelta);
						break;
					}

					//страница-конфликт, по идии она может и вообще образоваться не должна, 
					//но таки-де есть немного времени, когда операция все же возможна
					this.Application.CurrentPageType = new NormeVoMessage(this.Application, "Операция некорректна");
					break;
				case NormeVoControlButton.UpdateBalance:
					// Any earlier balance thread is aborted first, so at most one refresh started
					// by this page is running.
					if (this.BalanceThread != null)
					{
						this.BalanceThread.Abort();
						this.BalanceThread = null; 
					}
					this.BalanceThread = new Thread(() => this.UpdateBalance());
					this.BalanceThread.Start();
					break;
				case NormeVoControlButton.ChangePinCode:

					if (Page.PinHlpr != null)
					{
						this.Application.CurrentPageType = new NormeVoChangePin(this.Application, this.Page.PinHlpr);
					}
					break;
				case NormeVoControlButton.Exit:
					// The delta is saved before LogOut because SaveCurrentBalance needs LoggedIn.
					// The call inside Handle then finds the player logged out and does nothing.
					SaveCurrentBalance();
					LotteryPlayer.LogOut();
					this.Handle();

					break;
				case NormeVoControlButton.Back:
					// Back does not log the player out. Handle logs out only after a timeout.
					this.Handle();
					break;
				case NormeVoControlButton.Message:

					this.Application.CurrentPageType = new NormeVoMessage(this.Application, "Операция невозможна", this.Page.Message);
					break;
				case NormeVoControlButton.PlaySound:
					this.MusicPlayer.PlaySound(this.Page.Sound);
					break;
				case NormeVoControlButton.Next:
					this.Application.CurrentPageType = new NormeVoTickets(this.Application);
					break;
				case NormeVoControlButton.CashOut:

					if (Page.CashOutHlpr != null)
					{
						// A Mobile cashout is refused when printing is unavailable. Other cashout
						// types go on to NormeVoCashOut.
						if (!Application.PrintingIsAvailable && Page.CashOutHlpr.CashOutType == NormeVoCashoutType.Mobile)
						{
							this.Application.CurrentPageType = new NormeVoMessage(
								this.Application, 
								"Печать чеков в данный момент не доступна.", 
								"Вывод средств на телефон без печати фикального чека невозможен." + Environment.NewLine + "Попробуйте повторить операцию позже.");
							break;
						}

						this.Application.CurrentPageType = new NormeVoCashOut(this.Application, this.Page.CashOutHlpr);
					}

					break;
				default:
					return;
			}
		}

		/// <summary>
		/// получение историии
		/// </summary>
		private void Tickets()
		{
			try
			{
				if (LotteryPlayer.LoggedIn)
				{
					// Loads the ticket history into LotteryPlayer. On any exception the stored
					// tickets stay unchanged.
					var requestStr = NormeVoRequestBuilder.PlayerTicketsRequest(LotteryPlayer.PhoneNumber);
                    using (var response = new NormeVoResponseParser(
						this.Application.WebService.SendNormeVoPlayerRequest(NormeVoPlayerRequest.TicketsHistory, requestStr)))
					{
						var history = response.GetHistory();
                        LotteryPlayer.SetTickets(history);
                    }
                }
            }
            catch(Exception)
            {
            }
		}

		/// <summary>
		/// запись текущей дельты баланса плеера
		/// </summary>
        private void SaveCurrentBalance()
		{
            try
            {
				//если в процессе ввода не дошли до кассира и сессия закрылась - зарегистрируем текущую дельту баланса
                
				if (LotteryPlayer.LoggedIn && LotteryPlayer.BalanceDelta > decimal.Zero)
				{
					var balanceDelta = LotteryPlayer.BalanceDelta;
					//если уже зарегистрировали - обнулим бы, чтобы не зарегистрировать повторно
					LotteryPlayer.BalanceDelta = 0;
					LotteryFiscalCheck check;
					if (!new LotteryPayment(Application).AddPayment(
						"4050d", 
						LotteryPlayer.PhoneNumber.ToString(),
						balanceDelta,
                        balanceDelta,                        
						0, true, out check))
						LotteryPlayer.BalanceDelta = balanceDelta;
                }
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// действие перед переходом на следующую страницу
		/// </summary>
		public override void BeforeNavigateOnNextPage()
		{
            // The delta is saved before the prepayment is cleared, and the background threads are
            // aborted so they cannot update the page after it is left.
            base.BeforeNavigateOnNextPage();

			//при выходе из сессии - запишем дельту для юзера, если она еще не была записана
			SaveCurrentBalance();
            this.Application.Prepayment.Clear();
			if (this.TicketsThread != null)
			{
				this.TicketsThread.Abort();
				this.TicketsThread = null; 
			}
			
			if (this.BalanceThread != null)
			{
				this.BalanceThread.Abort();
				this.BalanceThread = null; 
			}

			//во избежания ошибок - насильно закроем окна
			//с диалогом ввода - в случае если пользователь закрыл браузер
			if (Page.PinDlg != null && Page.PinDlg.IsActive)
			{
				// Each dialog is closed only if it is active, but its reference is always set to
				// null so the next page load starts without dialogs.
				Page.PinDlg.Close();
			}
			Page.PinDlg = null;

			if (Page.ChangePinDlg != null && Page.ChangePinDlg.IsActive)
			{
				Page.ChangePinDlg.Close();
			}
			Page.ChangePinDlg = null;

			if (Page.SumDlg != null && Page.SumDlg.IsActive)
			{
				Page.SumDlg.Close();
			}
			Page.SumDlg = null;

			if (Page.PhoneDlg != null && Page.PhoneDlg.IsActive)
			{
				Page.PhoneDlg.Close();
			}
			Page.PhoneDlg = null;

			if (Page.CardDlg != null && Page.CardDlg.IsActive)
			{
				Page.CardDlg.Close();
			}
			Page.CardDlg = null;
		}

		/// <summary>
		/// обработка
		/// </summary>
		public override void Handle()
		{
			// Saves the delta and logs out only on a timeout, then always returns to NormeVoMain.
			SaveCurrentBalance();
			//если таймаут - то его картаа больше недоступна
			if (TimedOut)
			{
				LotteryPlayer.LogOut();
			}

			this.Application.CurrentPageType = new NormeVoMain(this.Application, false);
		}

	}
}
