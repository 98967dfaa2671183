namespace ui.Shared.Structs
{
    /// <summary>
    /// Кнопка навигационного бара UI.
    /// </summary>
    public enum NavigationBarButton
    {
        /// <summary>
        /// Нет кнопки.
        /// </summary>
        None = 0,

        /// <summary>
        /// Назад.
        /// </summary>
        Back = 1,

        /// <summary>
        /// Далее.
        /// </summary>
        Next = 2,

        /// <summary>
        /// Меню.
        /// </summary>
        Menu = 3,

        /// <summary>
        /// Поиск.
        /// </summary>
        FindProvider = 4,

        /// <summary>
        /// Дубликат чека.
        /// </summary>
        DuplicateCheck = 5,

        /// <summary>
        /// Оплатить.
        /// </summary>
        Pay = 6,

        /// <summary>
        /// Оплатить (для истории платежей).
        /// </summary>
        Pay2 = 7,

        /// <summary>
        /// Оплатить карточкой.
        /// </summary>
        CardPay = 8,

        /// <summary>
        /// Комиссии.
        /// </summary>
        Commission = 9,

        /// <summary>
        /// Запросить поставщика.
        /// </summary>
        AddProvider = 10,

        /// <summary>
        /// Подтвердить отключение.
        /// </summary>
        DeactivateAccept = 11,

        /// <summary>
        /// Пропустить.
        /// </summary>
        Skip = 12,

        /// <summary>
        /// Озвучить страницу.
        /// </summary>
        Sound = 13
    }
}
