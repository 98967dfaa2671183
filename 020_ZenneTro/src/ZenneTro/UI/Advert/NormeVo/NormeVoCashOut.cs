/*
 * Withdraws money from the player's lottery balance on a background thread, then delivers it as
 * cash, a mobile payment or a card payment. CashOut first debits the server balance by From and
 * keeps that amount in refund, so any later failure credits it back. For cash, it dispenses what
 * it can, pays any shortfall back to the player's balance, and then records the part actually
 * dispensed. Handle reads Result and Checks to build the result page. Leaving the page clears
 * Result and aborts the thread.
 */
#region using

using System;
using System.Collections.Generic;
using ZenneTro.UI.Advert.NormeVo.Helpers;
using ZenneTro.UI.Base.Implementations;
using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.RequestResponse;
using BellaTro.Static;
using System.Threading;
using ui.advert.NormeVo;
using ui.advert.NormeVo.Helpers;

#endregion

namespace ZenneTro.UI.Advert.NormeVo
{
	/// <summary>
	/// вывести баланс лотерейного игрока
	/// </summary>
	internal class NormeVoCashOut : BasePageType<ProcessOperation>
	{
		#region props

		/// <summary>
		/// поток вывода средств
		/// </summary>
		public Thread CashOutThread { get; set; }

		/// <summary>
		/// результат операции
		/// </summary>
		private FinanceResult Result { get; set; }

		/// <summary>
		/// хелпер вывода
		/// </summary>
        private CashOutHelper COut { get; set; }

		/// <summary>
		/// чеки
		/// </summary>
		private List<LotteryFiscalCheck> Checks { get; set; }

		#endregion

		#region ctor

		public NormeVoCashOut(App app, CashOutHelper cashOut)
			: base(app)
		{
            Checks = new List<LotteryFiscalCheck>();
			COut = cashOut;
			Page = new ProcessOperation("Обрабатываем Ваш запрос. Ожидайте.");
            Page.onControlButtonClick += this.Page_onControlButtonClick;

			// The helper is captured by the lambda, and the withdrawal starts as soon as the page
			// type is created.
			this.CashOutThread = new Thread(() => this.CashOut(cashOut));
			this.CashOutThread.Start();
		}

		#endregion

		/// <summary>
		/// время жизни страницы
		/// </summary>
		public override int TimeOnPage
		{
			get { return 300; }
		}

		/// <summary>
		/// действия, выполняемые перед переходом на другую страницу
		/// </summary>
		public override void BeforeNavigateOnNextPage()
		{
			this.Result = null;
			if (CashOutThread != null)
			{
				CashOutThread.Abort();
				CashOutThread = null;
			}
		}

		/// <summary>
		/// страница загрузилась
		/// </summary>
		public override void DownloadComplete()
		{
		}

		/// <summary>
		/// обработка нажатия кнопки "Назад"
		/// </summary>
		public override void Handle()
		{
            var opResult = "Операция завершилась неудачно";
			var addInfo = "Платеж отправить не удалось";

            // Cash withdrawals get a different default failure text from payments.
            if(COut.CashOutType == NormeVoCashoutType.Money)
            {
                addInfo = "Выдать деньги не удалось";
            }

			if (Result != null && Result.Success)
			{
				opResult = "Операция завершилась успешно";
				if(COut.CashOutType == NormeVoCashoutType.Money)
				{
					if(Result.Sum == 0)
					{
						opResult = "В хоппере нет монет";
						addInfo += "Операция была отменена";
					}
					else
					{
						// Sum is the amount actually dispensed. For example, a request of 500 with
						// 300 dispensed shows 300, and the note below is added because From 500 is
						// above 300.
						addInfo = string.Format("Были выданы {0} руб.", this.Result.Sum);

						//если запрошенная сумма больше, чем есть в хомпере - дополнительное пояснение
						//предварительно разницу запишеи на баланс и выдачу запроса завершим успешно
						if (COut.From > Result.Sum)
						{
							addInfo += "Монеты закончились, остаток запрошенной суммы отправлен на Ваш баланс. Ожидайте поступления средств.";
						}
					}
				}
				else
				{
					addInfo = "Платеж был отправлен. Ожидайте поступления средств.";
				}
			}

			this.Application.CurrentPageType = new NormeVoResult(this.Application, opResult, addInfo, Checks);
		}

		/// <summary>
		/// вывод средств
		/// </summary>
        private void CashOut(CashOutHelper ca)
		{
			// refund holds the amount already debited but not yet delivered, and the catch below
			// credits it back. It stays 0 until the server accepts the debit.
			decimal refund = 0;
			try
			{
				decimal from = ca.From;
				decimal to = ca.To;
				string account = ca.Account;

				this.Result = null;
                
				//снимаем деньги с баланса
                var requestStr = NormeVoRequestBuilder.PlayerAddSummRequest(LotteryPlayer.PhoneNumber, -ca.From);
                using (var response = new NormeVoResponseParser(
					this.Application.WebService.SendNormeVoPlayerRequest(NormeVoPlayerRequest.ChangeSum, requestStr)))
				{
					if (response.GetInteger("RESULT") == 0)
					{
						// refund is set only after the server accepts the debit. If the debit
						// fails, nothing is credited back.
						refund = ca.From;
						if (LotteryPlayer.LoggedIn)
						{
							LotteryPlayer.ChangeBalance(response.GetDecimal("BALANCE"));
						}
					}
					else
					{
						throw new Exception(
							"Не удалось изменить баланс. Вeроятно не хватило денег, либо сервер недоступен");
					}
				}

				//пополняем баланс по нужным реквизитам
				string provider = string.Empty;

				switch (ca.CashOutType)
				{
					case NormeVoCashoutType.Money:

						provider = "4050f";

						//запрашиваем возможность выдать деньги и выдаем деньги
						int sucess = Application.DispenseSum(from);
						refund = from - sucess;
						if (sucess < from && LotteryPlayer.LoggedIn)
						{
							decimal diff = from - sucess;

							from = to = from - diff;
							
							//пополняем баланс
							LotteryFiscalCheck checkObj;
							new LotteryPayment(Application).AddPayment(
								"4050r",
								LotteryPlayer.PhoneNumber.ToString(), 
								diff, 
								diff,
								0, true, out checkObj);

							// refund is cleared once the shortfall has been paid back, so a later
							// failure does not credit it a second time.
							LotteryPlayer.BalanceDelta = 0;
							refund = 0;

							//запишем чек
							if (checkObj != null)
							{
								Checks.Add(checkObj);
							}
						}

						break;
					case NormeVoCashoutType.Mobile:
						provider = "4050e";
						break;
					case NormeVoCashoutType.Card:
						provider = "4050g";
						// For card withdrawals, the card number and the phone number are packed
						// into one key=value account string.
						account = string.Format("number={0};phonenumber={1};", ca.Account, LotteryPlayer.PhoneNumber);
						break;
					default:
						// An unknown type throws while refund still equals From, so the catch
						// credits the debit back.
						throw new Exception("неверная операция");
				}

				LotteryFiscalCheck checkObj2;
				new LotteryPayment(Application).AddPayment(
					provider, 
					account,
					from, 
					to,					
					0, true, out checkObj2);

				// refund is cleared only after the final payment has returned without throwing.
				refund = 0;
				// Success needs from above 0. If nothing was dispensed, from becomes 0 and the
				// result is a failure, even though the whole amount was paid back to the balance.
				this.Result = new FinanceResult() { Success = from > 0, Sum = from };
				if (checkObj2 != null)
				{
					Checks.Add(checkObj2);
				}
			}
			catch
			{
				// On failure, any undelivered amount is returned with a positive change request.
				// Errors in that refund are swallowed.
				this.Result = new FinanceResult() { Success = false, Sum = 0 };
				if (refund > 0)
				{
					try
					{
						var refundStr = NormeVoRequestBuilder.PlayerAddSummRequest(LotteryPlayer.PhoneNumber, refund);
						using (var response = new NormeVoResponseParser(
							this.Application.WebService.SendNormeVoPlayerRequest(NormeVoPlayerRequest.ChangeSum, refundStr)))
						{
							if (response.GetInteger("RESULT") == 0 && LotteryPlayer.LoggedIn)
							{
								LotteryPlayer.ChangeBalance(response.GetDecimal("BALANCE"));
							}
						}
					}
					catch
					{
					}
				}
			}
			// StopWait runs after both success and failure.
			this.Page.StopWait();
		}

		/// <summary>
		/// обработка данных пришедших от страницы
		/// </summary>
		/// <param name="obj"></param>
        private void Page_onControlButtonClick(NormeVoControlButton obj)
		{
			this.Handle();
		}

	}
}
