using System;
using Helpers.Checkers;

namespace GUIModel.FieldValidators
{
    /// <summary>
    /// Валидатор РС
    /// </summary>
    class CheckingAccountValidator : IFieldValidator
    {
        #region Methods
        /// <summary>
        /// Метод, проверяющий соответствие значения в поле критериям валидации
        /// </summary>
        public bool Validate(string value)
        {
            try
            {
                // Throwing on a failed check merges it with checker exceptions into one error
                // path. ErrorText is not reset when a value passes.
                if (!BankPaymentDetailsChecker.CheckAccount(value))
                {
                    throw new Exception();
                }
                return true;
            }
            catch
            {
                ErrorText = "Заведомо неверный номер расчетного счета";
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
