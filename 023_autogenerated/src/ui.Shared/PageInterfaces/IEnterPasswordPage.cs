namespace ui.Shared.PageInterfaces
{
    using System;

    /// <summary>
    /// Ввод пароля.
    /// </summary>
    public interface IEnterPasswordPage : IPage
    {
        /// <summary>
        /// Событие. Происходит, когда пароль ввели правильно.
        /// </summary>
        event Action<string> OnChangePassword;
    }
}
