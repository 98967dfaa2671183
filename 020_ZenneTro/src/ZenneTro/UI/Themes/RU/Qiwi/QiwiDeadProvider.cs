using GUIModel.Model;
using ZenneTro.UI.Base;
using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    class QiwiDeadProvider : Base.Implementations.BaseDeadProviderPage<DeadProvider> 
    {
        public QiwiDeadProvider( App app, ProviderElement provider, string message ) : base( app, provider, message )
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
        }

        public override void Handle()
        {
            Application.CurrentPageType = new QiwiIndex( Application );
        }

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Menu) // В начальное меню
            {
                Application.CurrentPageType = new QiwiIndex(Application);
                return;
            }
        }

        /// <summary>
        /// Переопределяет переход на страницу ввода номера выбранного оператора
        /// </summary>
        /// <param name="obj"></param>
        protected override void Page_onUIElementClick( GUIModel.Model.GUIElement obj )
        {
            base.Page_onUIElementClick( obj );

            var nextPage = QiwiPageFactory.GetPage( Application, obj );
            if ( nextPage != null )
            {
                Application.CurrentPageType = nextPage;
            }
        }
    }
}
