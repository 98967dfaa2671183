using System;

namespace GUIModel.FieldValidators
{
    /// <summary>
    /// Валидатор, проверяющий начало значения
    /// </summary>
    class StartWithValidator : IFieldValidator
    {
        #region Properties
        /// <summary>
        /// С чего должно начинаться значение
        /// </summary>
        private string Start { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="start">С чего должно начинаться значение</param>
        public StartWithValidator(string start)
        {
            // An empty prefix is rejected because every value would start with it.
            if (String.IsNullOrEmpty(start))
            {
                throw new ArgumentException("start is null or empty");
            }
            Start = start;
        } 
        #endregion

        #region Methods
        /// <summary>
        /// Метод, проверяющий соответствие значения в поле критериям валидации
        /// </summary>
        public bool Validate(string value)
        {
            // A null value is not caught here and throws out of Validate. The comparison uses the
            // current culture.
            if (!value.StartsWith(Start))
            {
                ErrorText = String.Format("Значение должно начинаться с {0}", Start);
                return false;
            }
            return true;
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
