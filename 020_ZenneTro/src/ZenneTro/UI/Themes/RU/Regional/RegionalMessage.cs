using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    /// <summary>
    /// Класс реализующий отображение страницы с сообщением(например, о том что платеж невозможен)
    /// </summary>
    class RegionalMessage : Base.Implementations.BaseMessagePage<Message>
    {
        // message содержит текст сообщения
        public RegionalMessage( App app, string message )
            : base( app, message )
        {
        }

        #region BaseMessagePage members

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
            Application.CurrentPageType = new RegionalIndex( Application );
        }

        protected override void Page_onNavigationBarButtonClick( ui.Shared.Structs.NavigationBarButton obj )
        {
            // в главное меню
            if ( obj == ui.Shared.Structs.NavigationBarButton.Menu )
            {
                Application.CurrentPageType = new RegionalIndex( Application );
                return;
            }
        }

        #endregion
    }
}
