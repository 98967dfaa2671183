using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Threading;
using ZenneTro.UI.Advert.NormeVo.Helpers;
using ui.advert.NormeVo;
using ui.advert.NormeVo.Helpers;
using ZenneTro.UI.Base.Implementations;
using BellaTro.Enums;
using BellaTro.Static;

namespace ZenneTro.UI.Advert.NormeVo
{
	/// <summary>
	/// ввод емейла
	/// </summary>
	internal class NormeVoEmail : BasePageType<Email>
	{
		#region prps

		/// <summary>
		/// сообщение
		/// </summary>
		private MailMessage Message
		{
			get;
			set;
		}

		/// <summary>
		/// вернуться обратно в кабинет
		/// </summary>
		private bool ReturnToCabinet
		{
			get;
			set;
		}

		#endregion

		#region ctor

		public NormeVoEmail(App app, List<LotteryFiscalCheck> checks, bool returnToCabinet = true)
			: base(app)
		{
			ReturnToCabinet = returnToCabinet;
			this.Page = new Email();
            this.Page.onControlButtonClick += Page_onControlButtonClick;

			GenerateMessage(checks);
		}

		#endregion

		#region methods

		/// <summary>
		/// подготовка текст письма
		/// </summary>
		/// <param name="checks"></param>
        private void GenerateMessage(List<LotteryFiscalCheck> checks)
		{
			try
			{
				Message = new MailMessage();
				Message.Subject = "Фискальный чек";
                var attach = new List<LinkedResource>();
                var body = "<html><body><table bgcolor=\"#999999\"><tr bgcolor=\"#ffffff\">";

                foreach (var c in checks)
                {
	                var img = LotteryQrCode.QrImageFile(c.QrString);
	                var linkedImg = new LinkedResource(img, "image/jpeg");
	                linkedImg.ContentId = Path.GetFileNameWithoutExtension(img);
	                attach.Add(linkedImg);

	                body += "<td align=\"center\" width=\"360px\">" + c.Text
						.Replace(Environment.NewLine, "<br/>")
		                .Replace("<space>", "&emsp;") + "<br/>" +
		                "<img align=\"center\" src=\"cid:" + linkedImg.ContentId +
		                "\" width=\"180px\" height=\"180px\"/></td>";

					if (attach.Count == 2)
					{
						Message.Subject = "Фискальные чеки";
					}
                }

				body += "</tr></table></body></html>";

	            var plainView = AlternateView.CreateAlternateViewFromString(body, null, "text/html");
				foreach (var l in attach)
				{
					plainView.LinkedResources.Add(l);
				}

				Message.IsBodyHtml = true;
				Message.AlternateViews.Add(plainView);


			}
			catch
			{
				Message = new MailMessage();
			}
		}

        private void Page_onControlButtonClick(NormeVoControlButton obj)
        {
			if (obj == NormeVoControlButton.Next)
			{
				//добавляем в адресата = оператор ввел
				Message.To.Add(Page.EmailAddress);
				//отправляем сообщение отдельным потоком
				new Thread(() => new LotteryEmail().SendEmail(Message)).Start();
				//обрабатываем - показываем сообщение об успешной отправке севрбщения и перекидываем назад на кабинет
                
				if (ReturnToCabinet)
				{
					this.Application.CurrentPageType = new NormeVoMessage(this.Application, "E-Mail", "Электронное письмо было успешно отправлено.");
				}
				else
				{
					this.Application.CurrentPageType = new NormeVoMessage(this.Application, "E-Mail", "Электронное письмо было успешно отправлено.", NormeVoPage.Main);
				}

				return;
			}

			Handle();
		}

		/// <summary>
		/// действия, выполняемые перед переходом на другую страницу
		/// </summary>
		public override void BeforeNavigateOnNextPage()
		{
		}

		/// <summary>
		/// страница загрузилась
		/// </summary>
		public override void DownloadComplete()
		{
		}

		/// <summary>
		/// время жизни страницы
		/// </summary>
		public override int TimeOnPage
		{
			get { return 180; }
		}

		/// <summary>
		/// обработка
		/// </summary>
		public override void Handle()
		{
			//если таймаут - то его картаа больше недоступна
			if (TimedOut)
			{
				LotteryPlayer.LogOut();
				//если возвращаемся на стартовую страницу - в случае таймаута - на стартовую и вернемся
				Application.CurrentPageType = new NormeVoMain(this.Application, false);
				return;
			}

			if (ReturnToCabinet)
			{
				this.Application.CurrentPageType = new NormeVoCabinet(this.Application);
			}
			else
			{
				this.Application.CurrentPageType = new NormeVoMain(this.Application, false);
			}
		}


		#endregion
	}
}
