using System.Windows;
using System.Windows.Controls;

using Helpers.Tracing;

using GUIModel.Logic;

using ui.Shared.PageInterfaces;
using Core.Checks;
using Core.Finances.Commissions;
using Core.Settings.Common.Lists;
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Helpers;
using ui.Shared.Structs;

namespace ZenneTro.UI.Base.Implementations
{
	/// <summary>
	/// Реализация базовой страницы для ввода номера телефона
	/// </summary>
	internal abstract class BaseEnterContactPhonePage<T> : BasePageType<T> where T : Page, IEnterContactPhone, new()
	{
		/// <summary>
		/// Создание базовой страницы для ввода номера телефона
		/// </summary>
		protected BaseEnterContactPhonePage(App app)
			: base(app)
		{
			Page = new T();
		}

		/// <summary>
		/// Загрузка прошла успешно
		/// </summary>
		public override void DownloadComplete()
		{
			// After loading, the prepayment provider is fixed to the one with id "alreadypay"
			// rather than a user choice.
			Application.Prepayment.Provider = GUIModelWrapper.GetProviderById("alreadypay");
		}

		public override void BeforeNavigateOnNextPage()
		{
			// The entered phone number becomes the prepayment requisites just before the next
			// page.
			Application.Prepayment.Requisites = Page.Number;
		}
	}
}
