using ui.Shared.Structs;
using ui.themes.Qiwi;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    /// <summary>
    /// Класс реализует страницу с предложением добавить оператора
    /// </summary>
    internal class QiwiAddProvider : Base.Implementations.BaseAddProviderPage<AddProvider>
    {
        public QiwiAddProvider( App app ) : base( app )
        {
        }

        #region BaseAddProviderPage members

        public override void BeforeNavigateOnNextPage()
        {
        }

        public override void DownloadComplete()
        {
        }

        public override void Inicialize()
        {
            base.Inicialize();
        }

        public override void Handle()
        {
            Application.CurrentPageType = new QiwiIndex( Application );
        }

        protected void Page_OnAddButtonClick()
        {
            if ( !string.IsNullOrEmpty( Page.ProviderName ) )
            {
                string message = string.Format( "Ваша заявка на добавление в нашу систему провайдера \"{0}\" принята!{1}" +
                                                "Спасибо за Ваше обращение и вклад в развитие нашей системы.",
                    Page.ProviderName,
                    System.Environment.NewLine );
                Application.CurrentPageType = new QiwiMessage( Application, message );
            }
        }

        protected override void Page_onNavigationBarButtonClick( NavigationBarButton obj )
        {
            if ( obj == NavigationBarButton.Menu ) // В начальное меню
            {
                Application.CurrentPageType = new QiwiIndex( Application );
                return;
            }

            if ( obj == NavigationBarButton.AddProvider ) // Добавить провайдера
            {
                Page_OnAddButtonClick();
            }
        }

        #endregion
    }
}
