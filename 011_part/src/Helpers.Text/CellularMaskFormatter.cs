using Helpers.Checkers;

namespace Helpers.Text
{
	public static class CellularMaskFormatter
	{
		/// <summary>
		/// Номер из 10 цифр (или из 11 с 7 или 8 в начале) в виде +7 (XXX) XXX-XX-XX; иное не меняется
		/// </summary>
		public static string FormatPhone(string phone)
		{
			string digits = phone != null && phone.Length == 11 && (phone[0] == '7' || phone[0] == '8') ? phone.Substring(1) : phone;
			return InputChecker.IsOnlyDigits(digits) && digits.Length == 10 ? MaskFormatter.ToMask(digits, "+7 (XXX) XXX-XX-XX") : phone;
		}
	}
}
