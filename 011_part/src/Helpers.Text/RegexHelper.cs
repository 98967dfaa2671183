using System.Text.RegularExpressions;

namespace Helpers.Text
{
	public static class RegexHelper
	{
		/// <summary>
		/// Одни цифры с квантификаторами: ^\d{10}$, [0-9]+ и т.п.
		/// </summary>
		private static readonly Regex DigitsPattern = new Regex(@"^\^?((\\d|\[0-9\])(\{\d+(,\d*)?\}|[+*?])?)+\$?$");

		/// <summary>
		/// Допускает ли регулярное выражение поля только цифры
		/// </summary>
		public static bool IsOnlyDigits(string regexPattern)
		{
			return !string.IsNullOrEmpty(regexPattern) && DigitsPattern.IsMatch(regexPattern);
		}
	}
}
