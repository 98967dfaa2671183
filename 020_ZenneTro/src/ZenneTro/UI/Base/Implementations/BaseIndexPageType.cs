using System.Windows;
using System.Windows.Controls;
using ui.Shared.PageInterfaces;

namespace ZenneTro.UI.Base.Implementations
{
	/// <summary>
	/// Реализация базовой страницы с главным меню
	/// </summary>
	internal abstract class BaseIndexPageType<T> : BasePageType<T> where T : Page, IIndexPage, new()
	{
		/// <summary>
		/// Создание базовой страницы с главным меню
		/// </summary>
		protected BaseIndexPageType(App app)
			: base(app)
		{
			Page = new T();
		}

		#region Методы

		/// <summary>
		/// Подготовка страницы для перехода
		/// </summary>
		public override void Inicialize()
		{
			base.Inicialize();

			Page.SetSupportContacts(Application.SupportPhone);

			// The holiday background is applied only when enabled. Otherwise the page keeps its
			// default look.
			if(Application.UseHolidayTheme)
			{
			    Page.SetHolidayBackground();
			}
		}

		/// <summary>
		/// Все необходимые данные получены
		/// </summary>
		public override void DownloadComplete()
		{
			// Reaching the main menu starts a new path, so the element history pushed by earlier
			// clicks is dropped.
			Application.GUIHistory.Clear();
		}

		#endregion Методы
	}
}
