/*
 * Changes the player's PIN code on a background thread started by the constructor, while a
 * processing page waits. ChangePin sends the phone number, current PIN and new PIN to the server.
 * On RESULT 0 it sets Result and stores the new PIN in LotteryPlayer. Every page button calls
 * Handle, which shows a message page built from Result. Leaving the page resets Result to false
 * and aborts the thread.
 */
#region using

using ZenneTro.UI.Advert.NormeVo.Helpers;
using ZenneTro.UI.Base.Implementations;
using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.RequestResponse;
using BellaTro.Static;
using System.Threading;
using ui.advert.NormeVo;

#endregion

namespace ZenneTro.UI.Advert.NormeVo
{
	/// <summary>
	/// сменить пинкод
	/// </summary>
	internal class NormeVoChangePin : BasePageType<ProcessOperation>
	{
		#region props

		/// <summary>
		/// поток смены пинкода
		/// </summary>
		public Thread PinThread { get; set; }


		/// <summary>
		/// результат
		/// </summary>
		private bool Result{ get; set; }

		#endregion

		#region ctor

        public NormeVoChangePin(App app, PinCodeHelper pinHlpr)
			: base(app)
		{
			Page = new ProcessOperation("Обрабатываем Ваш запрос. Ожидайте.");
            Page.onControlButtonClick += Page_onControlButtonClick;

			// The helper is captured by the lambda, and the request starts as soon as the page
			// type is created.
			this.PinThread = new Thread(() => this.ChangePin(pinHlpr));
			this.PinThread.Start();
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
			this.Result = false;
			if (PinThread != null)
			{
				PinThread.Abort();
				PinThread = null;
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
			string opResult = "Операция завершилась неудачно";
			string addInfo = "Пароль код изменить не удалось";

			// Result is still false while the request is running, so an early button press shows
			// the failure message.
			if(this.Result)
			{
				 opResult = "Операция выполнена успешно";
				addInfo = "Ваш пароль был изменен";
			}

			this.Application.CurrentPageType = new NormeVoMessage(
				this.Application, opResult, addInfo);
		}

		/// <summary>
		/// смена пинкода
		/// </summary>
        private void ChangePin(PinCodeHelper hlpr)
		{
			try
			{
				// Result starts false, so only a confirmed RESULT of 0 can turn it true.
				this.Result = false;
                var requestStr = NormeVoRequestBuilder.PlayerChangePinRequest(hlpr.PhoneNumber, hlpr.PinCode, hlpr.NewPinCode);
                using (var response = new NormeVoResponseParser(
					this.Application.WebService.SendNormeVoPlayerRequest(NormeVoPlayerRequest.ChangePassword, requestStr)))
				{
					if (response.GetInteger("RESULT") == 0)
					{
						this.Result = true;
						// The locally stored PIN changes only after the server confirms the
						// change.
						LotteryPlayer.ChangePin(hlpr.NewPinCode);
					}
				}
			}
			catch
			{
				// Any exception from the request or the parsing counts as failure.
				this.Result = false;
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
