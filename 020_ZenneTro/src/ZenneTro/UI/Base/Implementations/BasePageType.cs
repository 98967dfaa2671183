/*
 * Shared base for the terminal's pages. It owns the page instance, wires common click handlers,
 * and runs a background timer that asks the page to Handle itself once it has stayed too long.
 * CreateTime is set when the page is built and can be reset. The timer compares it with TimeOnPage
 * and MayBeRefresh, which derived pages override, and runs Handle on the page's dispatcher thread.
 * Clicking a provider, directly or through a banner, clears and refills Application.Prepayment and
 * records the element in the navigation history.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using Helpers.Tracing;

using ZenneTro.UI.Base.Abstractions;

using System.Windows.Controls;
using Core.Settings.Custom.Banners;
using GUIModel.Logic;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using GUIModel.Model;

namespace ZenneTro.UI.Base.Implementations
{
    /// <summary>
    /// Базовый класс, который реализует все необходимое чтобы выгружать мусорить за собой всякое
    /// </summary>
    internal abstract class BasePageType<T> : IAutoRefresh, IBasePageType, IBaseState, IDisposable where T : Page, IPage
    {
        public T Page { get; protected set; }
        private readonly string SOUND_PATH = Environment.CurrentDirectory + $"\\Content\\Sounds\\";
        #region Таймер страницы

        /// <summary>
        /// Таймер для определения не застряли ли мы на странице
        /// </summary>
        protected Timer RTimer { get; set; }

        /// <summary>
        /// Выполняется ли таймер
        /// </summary>
        protected bool Executed { get; set; }

        /// <summary>
        /// Shared application state that every derived page reads and writes.
        /// </summary>
        protected App Application { get; set; }

        /// <summary>
        /// Start of the time-on-page countdown, read by CheckTimer and by derived MayBeRefresh
        /// overrides.
        /// </summary>
        protected DateTime CreateTime { get; set; }

        /// <summary>
        /// Создание таймера
        /// </summary>
        protected void CreateTimer()
        {
            // Chooses the tick pattern from TimeOnPage. Below 10 s, the first tick comes at
            // TimeOnPage seconds and repeats every second. Otherwise, for example with the default
            // 90, the first tick comes at 91 s and repeats every 10 s.
            IAutoRefresh aRef = this;

            if (aRef != null)
            {
                if (aRef.TimeOnPage < 10)
                {
                    // The timer is created from the base constructor, before the derived
                    // constructor assigns Page. The first tick therefore comes at least TimeOnPage
                    // seconds later.
                    RTimer = new Timer(CheckTimer, this, aRef.TimeOnPage * 1000,
                        1000);
                    return;
                }

                RTimer = new Timer(CheckTimer, this, aRef.TimeOnPage * 1000 + 1000,
                    10000);

            }
        }


        /// <summary>
        /// Проверка таймера
        /// </summary>
        protected void CheckTimer(object state)
        {
            IAutoRefresh aRef;

            // Timer callbacks run on pool threads. The flag makes a tick return at once while an
            // earlier tick is still waiting for Handle.
            if (Executed)
            {
                return;
            }
            Executed = true;

            try
            {
                aRef = this;

                // Both the elapsed time since CreateTime and the page's own MayBeRefresh must
                // agree before a refresh happens.
                if (DateTime.Now.Subtract(CreateTime) > TimeSpan.FromSeconds(aRef.TimeOnPage)
                    && aRef.MayBeRefresh)
                {
                    // Handle runs on the page's dispatcher thread, and TOut is set first so
                    // TimedOut reports true when Handle runs.
                    DispatcherOperation operation =
                        Page.Dispatcher.BeginInvoke(
                            new ThreadStart(
                                () =>
                                {
                                    try
                                    {
                                        TOut = true;
                                        aRef.Handle();
                                    }
                                    catch (Exception ex)
                                    {
                                        Logs.Trace(ex);
                                    }
                                }));

                    // The callback polls every 200 ms until the dispatched work completes or is
                    // aborted, keeping Executed set so later ticks skip.
                    while (operation.Status != DispatcherOperationStatus.Completed &&
                           operation.Status != DispatcherOperationStatus.Aborted)
                        Thread.Sleep(200);
                }
            }
            catch (Exception exc)
            {
                Logs.Trace(exc);
            }
            finally
            {
                // Cleared in finally so that one failed tick does not stop later ticks.
                Executed = false;
            }
        }

        /// <summary>
        /// Moving CreateTime restarts the countdown, and on the money page it also restarts the 15
        /// minute cap.
        /// </summary>
        protected void ResetTimer()
        {
            CreateTime = DateTime.Now;
        }
        #endregion Таймер страницы

        #region Конструкторы

        /// <param name="app">Приложение</param>
        protected BasePageType(App app)
        {
            // Application and CreateTime are set before CreateTimer, because timer ticks read
            // both.
            Application = app;
            CreateTime = DateTime.Now;
            CreateTimer();
        }

        #endregion Конструкторы
        #region Методы

        /// <summary>
        /// Получить объект страницы
        /// </summary>
        public DependencyObject Dependency => Page;

        /// <summary>
        /// Обработать/проверить текущее состояние страницы
        /// </summary>
        public abstract void Handle();

        /// <summary>
        /// Ну, наконец-то перейдем к основному делу
        /// </summary>
        public virtual void Navigate()
        {
            try
            {
                Application.NavigationWnd.Navigate(Page);
            }
            catch (Exception exc)
            {
                Logs.Trace(exc);
            }
        }

        /// <summary>
        /// Подготовка страницы для перехода
        /// </summary>
        public virtual void Inicialize()
        {
            // Each call subscribes again, so Inicialize should run once per instance.
            Page.OnControlButtonClick += Page_onControlButtonClick;
            Page.OnNavigationBarButtonClick += Page_onNavigationBarButtonClick;
            Page.OnUIElementClick += Page_onUIElementClick;

            // The banner handler is attached only for pages that also implement IAdvertisingPage.
            if (Page is IAdvertisingPage advPage)
            {
                advPage.OnClickAdvertisingBanner += BasePageType_OnClickAdvertisingBanner;
            }
        }

        protected virtual void Page_onUIElementClick(GUIElement obj)
        {
            
            
            // Every clicked element is pushed to the history and becomes the active element,
            // whatever its type.
            Application.GUIHistory.Push(obj);
            Application.ActiveElement = obj;

            if (obj is GUIModel.Model.ProviderElement)
            {
                // The old prepayment is cleared before the new provider is stored, so requisites
                // and sums from an earlier choice do not carry over.
                Application.Prepayment.Clear();
                
                Application.Prepayment.Provider = obj as GUIModel.Model.ProviderElement;
                Logs.Message($"Выбран провайдер: {obj.UIElement.Label}");
            }
        }

        protected virtual void Page_onNavigationBarButtonClick(
            NavigationBarButton obj)
        {
        }

        protected virtual void Page_onControlButtonClick(ControlButton obj)
        {
        }

        /// <summary>
        /// Все необходимые данные получены
        /// </summary>
        public abstract void DownloadComplete();

        /// <summary>
        /// Вызывается перед тем как переключить страницу
        /// </summary>
        public abstract void BeforeNavigateOnNextPage();

        #endregion Методы
        #region Свойства

        /// <summary>
        /// Becomes true only after the timer has dispatched Handle; nothing in this class sets it
        /// back to false.
        /// </summary>
        public virtual bool TimedOut => TOut;
        protected bool TOut { get; set; }

        /// <summary>
        /// Default time on page in seconds, used by CreateTimer and CheckTimer unless a derived
        /// page overrides it.
        /// </summary>
        public virtual int TimeOnPage => 90;

        public virtual bool MayBeRefresh => true;

        #endregion Свойства

        #region IDisposable Members

        /// <summary>
        /// Освобождение ресурсов этого
        /// </summary>
        public virtual void Dispose()
        {
            // The timer is disposed before the page, and any exception from either is logged
            // rather than thrown.
            try
            {
                if (RTimer != null)
                {
                    RTimer.Dispose();
                }

                IDisposable disp = Page as IDisposable;
                if (disp != null)
                    disp.Dispose();
            }
            catch (Exception exc)
            {
                Logs.Trace(exc);
            }
        }

        /// <summary>
        /// Клик по баннеру
        /// </summary>
        protected virtual void BasePageType_OnClickAdvertisingBanner(AdvertisingPlaceEnum obj)
        {
            // The click is ignored when there is no banner list, no banner for this place, an
            // empty provider id, or no provider with that id. Only the first banner matching the
            // place is used.
            if (Application.Banners == null || Application.Banners.Banners == null)
            {
                return;
            }

            var banner = Application.Banners.Banners.FirstOrDefault(x => x.Place == obj);
            if (banner == null || string.IsNullOrEmpty(banner.ProviderId))
            {
                return;
            }

            ProviderElement provider = GUIModelWrapper.GetProviderById(banner.ProviderId);

            if (provider == null)
            {
                return;
            }

            // A resolved banner goes through the same path as a direct provider click.
            Page_onUIElementClick(provider);
        }
        #endregion IDisposable Members
    }
}
