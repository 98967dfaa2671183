/*
 * Regional-theme page that asks the user for the name of a provider to add. The page's add button
 * and the AddProvider navigation button both run the same handler. When a name was typed, that
 * handler replaces the current page with a RegionalMessage that repeats the name. Handle and the
 * Menu button return to RegionalIndex.
 */
using System;
using ZenneTro.UI.Base.Implementations;
using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    /// <summary>
    /// Класс реализует страницу с предложением добавить оператора
    /// </summary>
    internal class RegionalAddProvider : BaseAddProviderPage<AddProvider>
    {
        public RegionalAddProvider(App app)
            : base(app)
        {
        }

        #region Implementation of IBaseState

        public override void BeforeNavigateOnNextPage()
        {
        }

        public override void DownloadComplete()
        {
        }

        public override void Inicialize()
        {
            base.Inicialize();
            // Wires the page's add button to Page_OnAddButtonClick, which is the only path in this
            // class to the acceptance message.
            Page.OnAddButtonClick += Page_OnAddButtonClick;
        }

        public override void Handle()
        {
            Application.CurrentPageType = new RegionalIndex(Application);
        }

        #endregion

        #region Private Methods

        protected void Page_OnAddButtonClick()
        {
            // A null or empty name leaves the user on this page and shows no feedback.
            if (!string.IsNullOrEmpty(Page.ProviderName))
            {
                var message = string.Format("Ваша заявка на добавление в нашу систему провайдера \"{0}\" принята!{1}Спасибо за Ваше обращение и вклад в развитие нашей системы.", Page.ProviderName, Environment.NewLine);
                Application.CurrentPageType = new RegionalMessage(Application, message);
            }
        }

        #endregion

        #region Overrides of BaseAddProviderPage<AddProvider>

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            // Menu returns before the AddProvider check is reached. Any other button is ignored.
            if (obj == NavigationBarButton.Menu) // В начальное меню
            {
                Application.CurrentPageType = new RegionalIndex(Application);
                return;
            }

            if (obj == NavigationBarButton.AddProvider) // Добавить провайдера
            {
                Page_OnAddButtonClick();
            }
        }

        #endregion
    }
}
