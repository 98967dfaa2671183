namespace ui.Shared.PageInterfaces
{
    using System;

    using Core.Settings.Custom.Banners;

    /// <summary>
    /// Интерфейс страницы рекламы.
    /// </summary>
    public interface IAdvertisingPage
    {
        /// <summary>
        /// Событие. Нажатие на рекламный баннер.
        /// </summary>
        event Action<AdvertisingPlaceEnum> OnClickAdvertisingBanner;
    }
}
