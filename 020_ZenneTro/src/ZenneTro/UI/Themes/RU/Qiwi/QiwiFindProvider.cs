using GUIModel.Model;
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using ui.Shared.Structs;
using ui.themes.Qiwi;

using GUIModel.Helpers;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    /// <summary>
    /// Страница поиска провайдера по введенной фразе
    /// </summary>
    class QiwiFindProvider : Base.Implementations.BaseFindProviderPage<FindProvider>
    {
        public QiwiFindProvider(App app) : base(app)
        {
        }

        public override void Inicialize()
        {
            base.Inicialize();
        }

        public override void BeforeNavigateOnNextPage()
        {
        }

        public override void DownloadComplete()
        {
            base.DownloadComplete();
        }

        public override void Handle()
        {
            Application.CurrentPageType = new QiwiIndex(Application); 
        }

        /// <summary>
        /// Переопределяет переход на страницу ввода номера выбранного оператора
        /// </summary>
        /// <param name="obj">будет или подгруппа, или провайдер</param>
        protected override void Page_onUIElementClick( GUIModel.Model.GUIElement obj )
        {
            base.Page_onUIElementClick( obj );

            IBaseState nextPage = QiwiPageFactory.GetPage( Application, obj );
            if ( nextPage != null )
            {
                Application.CurrentPageType = nextPage;
            }
        }

        /// <summary>
        /// В главное меню
        /// </summary>
        /// <param name="obj"></param>
        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu) // В начальное меню
            {
                Application.CurrentPageType = new QiwiIndex(Application);
                return;
            }
        }
    }
}
