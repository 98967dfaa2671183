namespace ui.Shared.Structs
{
    /// <summary>
    /// Кнопка элемента управления UI.
    /// </summary>
    public enum ControlButton
    {
        /// <summary>
        /// Платеж.
        /// </summary>
        Payment = 0,

        /// <summary>
        /// Информация о программе.
        /// </summary>
        KioskInformation = 1,

        /// <summary>
        /// Информация о комиссиях.
        /// </summary>
        Comission = 2,

        /// <summary>
        /// Сменить предмет.
        /// </summary>
        ChangeSubject = 3,

        /// <summary>
        /// Сменить оператора.
        /// </summary>
        ChangeOperator = 4,

        /// <summary>
        /// Запрашивет добавления поставщика.
        /// </summary>
        AddProvider = 5,

        /// <summary>
        /// Оплатить.
        /// </summary>
        AlreadyPay = 6,

        /// <summary>
        /// Рекламироваться на терминале.
        /// </summary>
        Advertise = 7
    }
}
