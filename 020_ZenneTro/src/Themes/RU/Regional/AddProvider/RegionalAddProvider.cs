using ui.Shared.Structs;
using ui.themes.Regional;

namespace ZenneTro.UI.Themes.RU.Regional
{
    /// <summary>
    /// Класс реализует страницу с предложением добавить оператора
    /// </summary>
    internal class RegionalAddProvider : Base.Implementations.BaseAddProviderPage<AddProvider>
    {
        public RegionalAddProvider(App app) : base(app)
        {
        }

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
            Application.CurrentPageType = new RegionalIndex(Application);
        }

        protected void Page_OnAddButtonClick()
        {
            if (!string.IsNullOrEmpty(Page.ProviderName))
            {
                string message = string.Format("Ваша заявка на добавление в нашу систему провайдера \"{0}\" принята!{1}" +
                                               "Спасибо за Ваше обращение и вклад в развитие нашей системы.",
                    Page.ProviderName,
                    System.Environment.NewLine);
                Application.CurrentPageType = new RegionalMessage(Application, message);
            }
        }

        protected override void Page_onNavigationBarButtonClick(NavigationBarButton obj)
        {
            if (obj == NavigationBarButton.Archive) // В начальное меню
            {
                Application.CurrentPageType = new RegionalIndex(Application);
                return;
            }

            if (obj == NavigationBarButton.AddProvider) // Добавить провайдера
            {
                Page_OnAddButtonClick();
            }
        }
    }
}
