using System;
using Helpers.Checkers;

namespace GUIModel.FieldValidators
{
    /// <summary>
    /// Валидатор БИК
    /// </summary>
    class BICValidator : IFieldValidator
    {
        #region Methods
        /// <summary>
        /// Метод, проверяющий соответствие значения в поле критериям валидации
        /// </summary>
        public bool Validate(string value)
        {
            // The throw sends a failed check into the catch, so a false result and an exception
            // from the checker both give this error. A success leaves the old ErrorText in place.
            try
            {
                if (!BankPaymentDetailsChecker.CheckBIC(value))
                {
                    throw new Exception();
                }
                return true;
            }
            catch
            {
                ErrorText = "Заведомо неверный БИК";
            }
            return false;
        }
        #endregion

        #region IFieldValidator members
        /// <summary>
        /// Текст ошибки
        /// </summary>
        public string ErrorText { get; private set; }
        #endregion
    }
}
