using System.Text;

namespace Helpers.Text
{
	public static class MaskFormatter
	{
		/// <summary>
		/// Каждый 'X' маски заменяется очередным символом значения, остальные символы маски остаются
		/// </summary>
		public static string ToMask(string value, string mask)
		{
			var result = new StringBuilder();
			int i = 0;
			foreach (char c in mask)
			{
				if (i == value.Length)
					break;
				result.Append(c == 'X' ? value[i++] : c);
			}
			return result.ToString();
		}
	}
}
