using System.Globalization;
using System.Linq;

namespace Helpers.Converters
{
	/// <summary>
	/// Разбор десятичных чисел без учета культуры: разделитель ',' или '.', пробелы пропускаются
	/// </summary>
	public static class DecimalParser
	{
		public static decimal Parse(string value)
		{
			return decimal.Parse(Normalize(value), NumberStyles.Number, CultureInfo.InvariantCulture);
		}

		public static bool IsDecimalValue(string value)
		{
			decimal result;
			return value != null && decimal.TryParse(Normalize(value), NumberStyles.Number, CultureInfo.InvariantCulture, out result);
		}

		private static string Normalize(string value)
		{
			return new string(value.Where(c => !char.IsWhiteSpace(c)).ToArray()).Replace(',', '.');
		}
	}
}
