using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Helpers.Crypto
{
	/// <summary>
	/// Шифрование AES-CBC; вектор инициализации случайный и идет перед шифротекстом
	/// </summary>
	public static class Encryptor
	{
		public static byte[] Encrypt(byte[] data, byte[] key)
		{
			using (var aes = Aes.Create())
			{
				aes.Key = key;
				aes.GenerateIV();
				using (var encryptor = aes.CreateEncryptor())
				{
					return aes.IV.Concat(encryptor.TransformFinalBlock(data, 0, data.Length)).ToArray();
				}
			}
		}

		public static byte[] Decrypt(byte[] data, byte[] key)
		{
			using (var aes = Aes.Create())
			{
				aes.Key = key;
				aes.IV = data.Take(aes.BlockSize / 8).ToArray();
				using (var decryptor = aes.CreateDecryptor())
				{
					return decryptor.TransformFinalBlock(data, aes.IV.Length, data.Length - aes.IV.Length);
				}
			}
		}
	}
}
