using ui.Shared.PageInterfaces;
using ZenneTro.UI.Helpers;
using GUIModel.Logic;
using GUIModel.Model;
using System.Windows.Controls;

namespace ZenneTro.UI.Base.Implementations
{
	/// <summary>
	/// Реализация базовой страницы с формой поиска провайдера
	/// </summary>
	internal abstract class BaseFindProviderPage<T> : BasePageType<T> where T : Page, IFindProviderPage, new()
	{
		/// <summary>
		/// Создание базовой страницы с формой поиска провайдера
		/// </summary>
		protected BaseFindProviderPage(App app)
			: base(app)
		{
			Page = new T();
		}

		protected FindProviderWrapper FindProviderWrapper { get; set; }

		/// <summary>
		/// Подготовка страницы для перехода
		/// </summary>
		public override void Inicialize()
		{
			base.Inicialize();
			// The handler is added on every Inicialize call, so each call adds one more run per
			// filter change.
			Page.OnFilterChanged += Page_onFilterChanged;
		}

		/// <summary>
		/// Все данные загружены
		/// </summary>
		public override void DownloadComplete()
		{
			// The search wrapper exists only after data loading. Filter changes before that are
			// ignored by the null check below.
			FindProviderWrapper = new FindProviderWrapper(GUIModelWrapper.Providers);
		}

		private void Page_onFilterChanged(string obj)
		{
			if (FindProviderWrapper != null)
			{
				// Each filter change replaces the shown list with the search result for the new
				// text.
				Page.SetElements(FindProviderWrapper.Find(obj));
			}
		}
	}
}
