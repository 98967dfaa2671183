using System.Linq;
using GUIModel.Helpers;
using GUIModel.Logic;
using GUIModel.Model;
using ZenneTro.UI.Base;
using ZenneTro.UI.Base.Abstractions;
using ZenneTro.UI.Themes.RU.Qiwi.Helpers;
using ui.Shared.Structs;
using ui.themes.Qiwi;
using Player = Helpers.Player;

namespace ZenneTro.UI.Themes.RU.Qiwi
{
    /// <summary>
    /// Страница со списком провайдеров
    /// </summary>
    class QiwiProviders : Base.Implementations.BaseProvidersPage<ui.themes.Qiwi.Providers>
    {
        public QiwiProviders( App app ) : base( app )
        {
        }

        #region Overrides of BasePageType

        public override void Inicialize()
        {
            Page.OnControlButtonClick += Page_onControlButtonClick;
            Page.OnNavigationBarButtonClick += Page_onNavigationBarButtonClick;
            Page.OnUIElementClick += Page_onUIElementClick;

            if ( Application.SoundsIsOn && !( Application.PreviousPageType is QiwiProviders ) )
            {
                Player.PlaySound( "Providers.wav" );
            }

            GroupElement activeElement = Application.ActiveElement as GroupElement;

            // если пользователь перешел из главного меню в подменю телефонии (для простоты из группы utilities в мобильтную связь)
            if ( activeElement != null && activeElement.GroupCode.Equals( "utilities" ) && Application.PreviousPageType is QiwiMain )
            {
                if (!string.IsNullOrEmpty(Application.OtherSettings.AddProviderToSubject))
                {
                    var gecode = string.Format("subject_{0}", Application.OtherSettings.AddProviderToSubject.ToLower());
                    GroupElement ge = GUIModelWrapper.GetGroupByCode(gecode);
                    if (ge != null)
                    {
                        Page.SetSubject(ge.UIElement.Label, ge.UIElement.Image);
                        Page.SetElement(ge, Application.OtherSettings.HideDisabledProviders);
                        return;
                    }
                }
                else
                {
                    // добавим в наименование страницы тему (для телефонии отображается выбранный оператор)
                    var ge = GUIModelWrapper.GetGroupByCode( string.Format( "subject{0}",
                        Application.CurrentSubject.ToString( "00" ) ) );
                    if ( ge != null )
                    {
                        Page.SetSubject( ge.UIElement.Label, ge.UIElement.Image );
                        Page.SetElement( ge, Application.OtherSettings.HideDisabledProviders );
                        return;
                    }
                }
            }

            // загружаем список элементов указанный переменной ActiveElement
            Page.SetElement( Application.ActiveElement, Application.OtherSettings.HideDisabledProviders );

            // если пользователь перешел из этой же страницы кнопкой "назад", т.е. подменю по выбору тарифа
            if ( Application.PreviousPageType is QiwiProviders && Application.GUIHistory.Count >= 2 )
            {
                // ActiveElement реализует этот сдвиг
                Page.SetBackButton();
            }
        }
        #endregion

        /// <summary>
        /// Реализация перехода на страницу ввода реквизитов во время клика по нажатию любого элемента
        /// без этого метода работал бы BaseProviderPage
        /// </summary>
        /// <param name="obj"></param>
        protected override void Page_onUIElementClick( GUIModel.Model.GUIElement obj )
        {
            base.Page_onUIElementClick( obj );

            IBaseState nextPage = QiwiPageFactory.GetPage( Application, obj );
            if ( nextPage != null )
            {
                Application.CurrentPageType = nextPage;
            }
        }

        #region Overrides of BaseProvidersPage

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
                Application.CurrentPageType = new QiwiMain(Application);
                return;
            }

            if (obj == NavigationBarButton.FindProvider) // В поиск провайдеров
            {
                Application.CurrentPageType = new QiwiFindProvider(Application);
                return;
            }

            // переход в предыдущую группу по кнопке назад(только из дочерних страниц)
            // если пользователь перешел в дочернюю группу через группу на для левой стороны - нужно вернуться по кнопке назад 
            if ( obj == NavigationBarButton.Back && Application.GUIHistory.Count != 0 )
            {
                // удалить экранный элемент
                Application.GUIHistory.Pop();

                // если в истории остались элементы
                if ( Application.GUIHistory.Count != 0 )
                {
                    // предыдущий экранный элемент
                    GUIElement previousItem = Application.GUIHistory.ToArray()[ 0 ];
                    Application.ActiveElement = previousItem;

                    IBaseState newPage = QiwiPageFactory.GetPage( Application, previousItem );
                    if ( newPage != null )
                    {
                        Application.CurrentPageType = newPage;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Платежи на элементах левого вертикального меню(оплата ТВ, интернет и пр.) - остаются на странице
        /// провайдеров, для них перегруппированные меню
        /// </summary>
        /// <param name="obj"></param>
        protected override void Page_onControlButtonClick( ControlButton obj )
        {
            // переход в главное меню
            if ( obj == ControlButton.ChangeSubject )
            {
                GroupElement activeGroup = GUIModelWrapper.GetGroupByCode( "utilities" );
                if ( activeGroup != null )
                {
                    Page.ClearSubject();
                    Page.SetElement( activeGroup, Application.OtherSettings.HideDisabledProviders );
                }
            }

            // добавить провайдера
            if ( obj == ControlButton.AddProvider )
            {
                Application.CurrentPageType = new QiwiAddProvider( Application );
            }

            // на страницу ввода телефона абонента
            if ( obj == ControlButton.AlreadyPay )
            {
                Application.CurrentPageType = new QiwiEnterContactPhone( Application );
            }
        }

        #endregion
    }
}
