using System.Linq;
using Helpers.Text;

namespace Core.Cellular.Helpers
{
    /// <summary>
    /// Приведение номера мобильного телефона к нужному формату
    /// </summary>
    public static class PhoneFormatter
    {
        /// <summary>
        /// Номер (10 цифр, 11 цифр с 7 или 8 в начале, либо с маской) в формате format; иное не меняется
        /// </summary>
        public static string FormatPhone(string phone, NumberFormatEnum format)
        {
            string digits = new string((phone ?? string.Empty).Where(char.IsDigit).ToArray());
            if (digits.Length == 11 && (digits[0] == '7' || digits[0] == '8'))
            {
                digits = digits.Substring(1);
            }

            if (digits.Length != 10)
            {
                return phone;
            }

            switch (format)
            {
                case NumberFormatEnum.Digit10: return digits;
                case NumberFormatEnum.Digit11: return "7" + digits;
                case NumberFormatEnum.Readable: return CellularMaskFormatter.FormatPhone(digits);
                default: return phone;
            }
        }
    }
}
