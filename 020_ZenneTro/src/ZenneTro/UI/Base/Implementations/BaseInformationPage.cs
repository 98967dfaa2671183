using System.Windows.Controls;

using ui.Shared.PageInterfaces;

namespace ZenneTro.UI.Base.Implementations
{
	/// <summary>
	/// Реализация базовой страницы с отображением данных киоска
	/// </summary>
	internal abstract class BaseInformationPage<T> : BasePageType<T> where T : Page, IInformationPage, new()
	{
		/// <summary>
		/// Создание базовой страницы с отображением данных киоска
		/// </summary>
		protected BaseInformationPage(App app)
			: base(app)
		{
			Page = new T();
		}

		public override void Inicialize()
		{
			base.Inicialize();
			// Kiosk data is read from the application on each Inicialize, after the base event
			// wiring.
			Page.SetData(Application.KioskInformation);
		}
	}
}
