using System;

namespace GUIModel.FieldValidators
{
    /// <summary>
    /// Валидатор, проверяющий дипазон значения
    /// </summary>
    class DiapasonValidator : IFieldValidator
    {
        #region Properties
        /// <summary>
        /// Верхней граница
        /// </summary>
        private long Up { get; set; }
        /// <summary>
        /// Нижняя граница
        /// </summary>
        private long To { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="up">Верхней граница</param>
        /// <param name="to">Нижняя граница</param>
        public DiapasonValidator(long up, long to)
        {
            // Despite their names, Up acts as the inclusive minimum and To as the inclusive
            // maximum. Equal bounds are allowed.
            if (to < up)
            {
                throw new ArgumentException("up < to");
            }
            Up = up;
            To = to;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Метод, проверяющий соответствие значения в поле критериям валидации
        /// </summary>
        public bool Validate(string value)
        {
            try
            {
                // Null, empty, non-numeric or out-of-long-range text throws and is reported as
                // "must be a number".
                long val = Int64.Parse(value);
                // Both bounds pass, so with 1 and 10 the values 1 and 10 are valid.
                if (Up > val || val > To)
                {
                    ErrorText = String.Format("Значение должно быть от {0} до {1}", Up, To);
                    return false;
                }
                return true;
            }
            catch
            {
                ErrorText = "Значение должно быть числом";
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
