using System.Windows.Controls;
using ui.Shared.PageInterfaces;

namespace ZenneTro.UI.Base.Implementations
{
	/// <summary>
	/// Реализация базовой страницы с меню провайдера и меню группы провайдеров
	/// </summary>
	internal abstract class BaseProvidersPage<T> : BasePageType<T> where T : Page, IProvidersPage, new()
	{
		/// <summary>
		/// Создание базовой страницы с меню провайдера и меню группы провайдеров
		/// </summary>
		protected BaseProvidersPage(App app)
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
			// Shows the element from the last click, hiding disabled providers when the setting
			// asks for it.
			Page.SetElement(Application.ActiveElement, Application.OtherSettings.HideDisabledProviders);
		}
	}
}
