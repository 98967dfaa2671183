using System;
using Helpers.Checkers;

namespace GUIModel.FieldValidators
{
    /// <summary>
    /// Валидатор РС (Требования)
    /// </summary>
    class CheckingAccountFreeValidator : IFieldValidator
    {
        #region Methods
        /// <summary>
        /// Метод, проверяющий соответствие значения в поле критериям валидации
        /// </summary>
        public bool Validate(string value)
        {
            try
            {
                // A rejected account and any exception from the checker end in the same message
                // and false. ErrorText keeps its last value after a later success.
                if (!BankPaymentDetailsChecker.CheckAccountFreeReq(value))
                {
                    throw new Exception();
                }
                return true;
            }
            catch
            {
                ErrorText = "Невозможно выполнить перевод на данный р/с";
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
