namespace ui.Shared.PageInterfaces
{
    using ui.Shared.Structs.AdminMenu;

    /// <summary>
    /// Меню администратора.
    /// </summary>
    public interface IAdminMenu
    {
        /// <summary>
        /// Событие. Происходит нажатие на кнопку управления.
        /// </summary>
        event System.Action<ControlButton> OnControlButtonClick;

        /// <summary>
        /// Событие. Происходит нажатие на действие.
        /// </summary>
        event System.Action<ActionButton> OnActionButtonClick;

        /// <summary>
        /// Событие. Происхотит нажатие кнопки инкассации. 
        /// </summary>
        event System.Action<Core.Finances.Encashments.Model.EncashmentTypeEnum> OnEncashmentButtonClick;

        /// <summary>
        /// Событие. Происходит нажатие на кнопку печати инкассации.
        /// </summary>
        event System.Action<Core.Finances.Encashments.Model.Encashment> OnPrintEncashmentClick;
    }
}
