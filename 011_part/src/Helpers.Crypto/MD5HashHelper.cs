using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Helpers.Crypto
{
	public static class MD5HashHelper
	{
		/// <summary>
		/// MD5 от байтов UTF-8 строки, строчными шестнадцатеричными цифрами
		/// </summary>
		public static string GetMD5Hash(string input)
		{
			using (var md5 = MD5.Create())
			{
				return String.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
			}
		}
	}
}
