using System.Windows;
using System.Windows.Controls;

using ui.Shared.PageInterfaces;

namespace ZenneTro.UI.Base.Implementations
{
	/// <summary>
	/// Реализация информационной страницы, на которой только сообщение
	/// </summary>
	internal abstract class BaseMessagePage<T> : BasePageType<T> where T : Page, IMessagePage, new()
	{
		protected string Message { get; set; }

		/// <summary>
		/// Конструктор страницы, принимащей только сообщение
		/// </summary>
		/// <param name="app">Ссылка на приложение</param>
		/// <param name="message">Информационное сообщение</param>
		protected BaseMessagePage(App app, string message)
			: base(app)
		{
			Page = new T();

			// The message is only stored here. It reaches the page in Inicialize, not at
			// construction.
			Message = message;
		}

		public override void Inicialize()
		{
			base.Inicialize();
			Page.SetMessage(Message);
		}
	}
}
