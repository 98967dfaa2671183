using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows;
using ui.Shared.PageInterfaces;

namespace ZenneTro.UI.Base.Implementations
{
	/// <summary>
	/// Реализация базовой страницы с сообщением о готовности к запуску оплаты
	/// </summary>
	internal abstract class BaseReadyPage<T> : BasePageType<T> where T : Page, IReadyPage, new()
	{
		/// <summary>
		/// Создание страницы о готовности к запуску оплаты
		/// </summary>
		protected BaseReadyPage(App app)
			: base(app)
		{
			Page = new T();
		}

		/// <summary>
		/// Подготовка страницы для перехода
		/// </summary>
		public override void Inicialize()
		{
			base.Inicialize();
			((IConfirmationPage) Page).SetProvider(Application.Prepayment.Provider);
			// AmountAll is cast to decimal for display.
			Page.SetSum((decimal) Application.Prepayment.AmountAll);
			Helpers.UIHelper.DrawRequisites(Application.Prepayment.Provider.Provider, (IConfirmationPage) Page, Application.Prepayment.Requisites);
			Page.SetPopulars(Application.GetPopularProviders());
			if (Application.SoundsIsOn)
			{
				global::Helpers.Player.PlaySound("Ready.wav");
			}
		}

		/// <summary>
		/// Все необходимые данные получены
		/// </summary>
		public override void DownloadComplete()
		{
			IEnumerable<Paragraph> text;
			// The receipt paragraphs come back through the out parameter and are shown once data
			// is loaded.
			Application.HandleNewPayment(out text);
			Page.SetReceiptText(text);
		}

		/// <summary>
		/// At 60 s the timer uses the long-page schedule: first check at 61000 ms, then every 10 s.
		/// </summary>
		public override int TimeOnPage => 60;

	}
}
