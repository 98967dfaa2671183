using System.Linq;

namespace Helpers.Checkers
{
	public static class InputChecker
	{
		/// <summary>
		/// Строка не пуста и состоит только из цифр
		/// </summary>
		public static bool IsOnlyDigits(string input)
		{
			return !string.IsNullOrEmpty(input) && input.All(c => c >= '0' && c <= '9');
		}
	}
}
