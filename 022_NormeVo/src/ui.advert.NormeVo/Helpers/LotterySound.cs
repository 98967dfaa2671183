namespace ui.advert.NormeVo.Helpers {
    /// <summary>
    /// Звуки лотереи
    /// </summary>
    public enum LotterySound {
        /// <summary>
        /// Для продолжения операции введите нужную сумму подтвердите ввод суммы кнопкой "Принять к оплате"
        /// </summary>
        EnterMoney,

        /// <summary>
        /// Для получения права на участие в бесплатном розыгрыше Введите номер телефона и подтвердите ввод номера кнопкой "Принять"
        /// </summary>
        EnterPhonenumber,

        /// <summary>
        /// Поздравляем! Вы приобрели право участвовать в розыгрышах Не забудьте забрать чек!
        /// </summary>
        GoodLuck,

        /// <summary>
        /// Ознакомьтесь с правилами игры и ее стоимостью  Для продолжения нажмите кнопку "Согласен"
        /// </summary>
        ReadOffer,

        /// <summary>
        /// Выберите интересующую Вас комбинацию
        /// </summary>
        SelectCombination,

        /// <summary>
        /// Выберите интересующий Вас розыгрыш
        /// </summary>
        SelectLottery,

        /// <summary>
        /// Выберите любой номер ниже или воспользуйтесь кнопкой "lucky" для выбора одного случайного билета 
        /// </summary>
        SelectTicket,

        /// <summary>
        /// Все готово. Приобрели розыгрыши 
        /// </summary>
        Complete,

        /// <summary>
        /// Очистить список выбранных линий
        /// </summary>
        Clean,
        /// <summary>
        /// Увеличить количество выбранных линий
        /// </summary>
        Plus,
        /// <summary>
        /// Уменьшить количество выбранных линий
        /// </summary>
        Minus,
        /// <summary>
        /// Ошибка
        /// </summary>
        Unactive,
        /// <summary>
        /// Выбрать
        /// </summary>
        Select,
        /// <summary>
        /// Отменить выбор
        /// </summary>
        Deselect,
        /// <summary>
        /// Клик
        /// </summary>
        Click
    }
}
