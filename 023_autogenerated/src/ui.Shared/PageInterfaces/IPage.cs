namespace ui.Shared.PageInterfaces
{
    using System;

    using GUIModel.Model;

    using ui.Shared.Structs;

    /// <summary>
    /// Интерфейс страницы.
    /// </summary>
    public interface IPage
    {
        /// <summary>
        /// Событие. Происходит, когда нажали на кнопку навигации на баре навигации.
        /// </summary>
        event Action<NavigationBarButton> OnNavigationBarButtonClick;

        /// <summary>
        /// Событие. Происходит, когда нажали на кнопку управления.
        /// </summary>
        event Action<ControlButton> OnControlButtonClick;

        /// <summary>
        /// Событие. Происходит, когда нажали на GUI элемент.
        /// </summary>
        event Action<GUIElement> OnUIElementClick;
    }
}
