/*
 * Checks that a string is a real date written in one of four fixed digit layouts. The constructor
 * checks and lower-cases the layout once. Validate then sorts the value's characters by the layout
 * letter at the same position, fills in a missing day and century, and lets DateTime decide
 * whether the date exists. ErrorText keeps the message from the last failed call, and a later
 * success does not clear it.
 */
using System;
using System.Linq;

namespace GUIModel.FieldValidators
{
    /// <summary>
    /// Валидатор формата даты
    /// </summary>
    class DateFormatValidator : IFieldValidator
    {
        #region Properties
        /// <summary>
        /// Формат
        /// </summary>
        private string Format { get; set; }
        /// <summary>
        /// Поддерживаемые форматы
        /// </summary>
        private string[] SupportedFormats = new string[]
        {
            "ddmmyy",
            "ddmmyyyy",
            "mmyy",
            "mmyyyy"
        };
        #endregion

        #region Constructor
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="format">Формат</param>
        public DateFormatValidator(string format)
        {
            if (String.IsNullOrEmpty(format))
            {
                throw new ArgumentException("format is null or empty");
            }

            // Lower-casing lets "DDMMYY" select the same layout as "ddmmyy", and any other layout
            // is rejected here rather than in Validate.
            Format = format.ToLower();
            if (!SupportedFormats.Contains(Format))
            {
                throw new ArgumentException("not supported format");
            }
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
                // Only the length is checked up front. A null value throws here, and the outer
                // catch reports it as a format mismatch.
                if (value.Length != Format.Length)
                {
                    throw new Exception();
                }

                string d = String.Empty;
                string m = String.Empty;
                string y = String.Empty;
                // Example for "mmyy" and "0724": m becomes "07", y becomes "24", and d stays
                // empty.
                for (int i = 0; i < Format.Length; i++)
                {
                    switch (Format[i])
                    {
                        case 'd':
                            d += value[i].ToString();
                            break;
                        case 'm':
                            m += value[i].ToString();
                            break;
                        case 'y':
                            y += value[i].ToString();
                            break;
                    }
                }
                // Layouts without days get day 1, so only the month and year are judged.
                if (!Format.Contains("d"))
                {
                    d = "1";
                }
                // Two-digit years are read as 2000 to 2099, so "24" becomes "2024".
                if (!Format.Contains("yyyy"))
                {
                    y = "20" + y;
                }

                // Letters in the value make Parse throw, which ends in the outer catch as a format
                // error.
                int D = Int32.Parse(d);
                int M = Int32.Parse(m);
                int Y = Int32.Parse(y);

                try
                {
                    // Numbers that parse but name no real day, such as month 13 or day 31 of
                    // April, throw here and get the invalid-date message instead.
                    DateTime date = new DateTime(Y, M, D);
                    return true;
                }
                catch
                {
                    ErrorText = "Значение не является правильной датой";
                }
            }
            catch
            {
                ErrorText = String.Format("Значение не соответствует формату {0}", Format);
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
