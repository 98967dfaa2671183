using System.Text;
using Helpers.Crypto;
using Xunit;

namespace Tests.Helpers
{
	public class CryptoTests
	{
		[Fact]
		public void MD5OfKnownString()
		{
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5HashHelper.GetMD5Hash("abc"));
		}

		[Fact]
		public void EncryptorRoundTripWithAuthSerializerKey()
		{
			// Ключ - байты MD5-строки, как в AuthSerializer
			byte[] key = Encoding.UTF8.GetBytes(MD5HashHelper.GetMD5Hash("Hello" + MD5HashHelper.GetMD5Hash("machine") + "Pumpkins!"));
			byte[] data = Encoding.UTF8.GetBytes("TerminalId=1234567; Login=kiosk");

			byte[] encrypted = Encryptor.Encrypt(data, key);

			Assert.NotEqual(data, encrypted);
			Assert.NotEqual(encrypted, Encryptor.Encrypt(data, key));
			Assert.Equal(data, Encryptor.Decrypt(encrypted, key));
		}
	}
}
