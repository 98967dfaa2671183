using ui.Shared.PageInterfaces;
using System.Windows.Controls;

namespace ZenneTro.UI.Base.Implementations
{
	/// <summary>
	/// Реализация базовой страницы с формой добавления провайдера
	/// </summary>
	internal abstract class BaseAddProviderPage<T> : BasePageType<T> where T : Page, IAddProviderPage, new()
	{
		/// <summary>
		/// Создание базовой страницы с формой добавления провайдера
		/// </summary>
		protected BaseAddProviderPage(App app)
			: base(app)
		{
			// Page stays null until this line, because the base constructor has already started
			// the refresh timer before this body runs.
			Page = new T();
		}
	}
}
