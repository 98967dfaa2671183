/*
 * Tops up the logged-in lottery player's balance once, on a background thread started by the
 * constructor, while a processing page waits. CashIn records a payment of the given sum against
 * the player's phone number. It then stores a FinanceResult and any fiscal check, and stops the
 * page's wait. Every page button leads to Handle, which turns Result into a success or failure
 * result page carrying the collected checks. Leaving the page clears Result and aborts the thread.
 */
#region using

using System;
using System.Collections.Generic;
using ZenneTro.UI.Advert.NormeVo.Helpers;
using ZenneTro.UI.Base.Implementations;
using BellaTro.Enums;
using BellaTro.RequestResponse;
using BellaTro.Static;
using System.Threading;
using ui.advert.NormeVo;
using ui.advert.NormeVo.Helpers;

#endregion

namespace ZenneTro.UI.Advert.NormeVo
{
	/// <summary>
	/// пополнить баланс лотерейного игрока
	/// </summary>
	internal class NormeVoCashIn : BasePageType<ProcessOperation>
	{
		#region props

		/// <summary>
		/// поток пополнения баланса
		/// </summary>
		public Thread CashInThread { get; set; }

		/// <summary>
		/// результат операции
		/// </summary>
		private FinanceResult Result { get; set; }

		/// <summary>
		/// чеки
		/// </summary>
		private List<LotteryFiscalCheck> Checks { get; set; }

		#endregion

		#region ctor

		public NormeVoCashIn(App app, decimal sum)
			: base(app)
		{
			Checks = new List<LotteryFiscalCheck>();
			this.Page = new ProcessOperation("Формируем Ваш платеж. Ожидайте.");
            this.Page.onControlButtonClick += this.Page_onControlButtonClick;

			// The sum is captured by the lambda, and the work starts as soon as the page type is
			// created.
			this.CashInThread = new Thread(() => this.CashIn(sum));
			this.CashInThread.Start();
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
			// Result is cleared when leaving, so it cannot be reused once the thread is aborted.
			this.Result = null;
			if (CashInThread != null)
			{
				CashInThread.Abort();
				CashInThread = null;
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
			var addInfo = "Платеж сформировать не удалось";

			// A null Result, meaning the work has not finished or was cleared, is shown as a
			// failure.
			if (this.Result != null && this.Result.Success)
			{
				opResult = "Операция завершилась успешно";
				addInfo = "В ближайшее время деньги поступят к Вам на счёт";
			}

			this.Application.CurrentPageType = new NormeVoResult(this.Application, opResult, addInfo, Checks);
		}

		/// <summary>
		/// пополнение баланса
		/// </summary>
		private void CashIn(decimal sum)
		{
			try
			{
				if (!LotteryPlayer.LoggedIn)
				{
					// Not being logged in throws here, so the catch below records a failure with
					// Sum 0.
					throw new Exception("Не залогинен.");
				}

				LotteryFiscalCheck checkObj;
				new LotteryPayment(Application).AddPayment(
					"4050d", 
					LotteryPlayer.PhoneNumber.ToString(),
					sum,
					sum,                    
					0, true, out checkObj);
				// Success is recorded only once AddPayment has returned without throwing. The
				// check is added afterwards, and only when it is not null.
				this.Result = new FinanceResult() { Success = true, Sum = sum };

				if (checkObj != null)
				{
					Checks.Add(checkObj);
				}
			}
			catch
			{
				this.Result = new FinanceResult() { Success = false, Sum = 0 };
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
			// Every button value ends in Handle.
			this.Handle();
		}

	}
}
