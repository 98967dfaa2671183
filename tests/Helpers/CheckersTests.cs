using System.IO;
using Helpers.Checkers;
using Xunit;

namespace Tests.Helpers
{
	public class CheckersTests
	{
		[Fact]
		public void BankDetails()
		{
			Assert.True(BankPaymentDetailsChecker.CheckITN("7707083893"));
			Assert.True(BankPaymentDetailsChecker.CheckITN("500100732259"));
			Assert.False(BankPaymentDetailsChecker.CheckITN("7707083894"));
			Assert.False(BankPaymentDetailsChecker.CheckITN("500100732258"));
			Assert.False(BankPaymentDetailsChecker.CheckITN("77070838"));

			Assert.True(BankPaymentDetailsChecker.CheckBIC("044525225"));
			Assert.False(BankPaymentDetailsChecker.CheckBIC("144525225"));
			Assert.False(BankPaymentDetailsChecker.CheckBIC("04452522"));

			Assert.True(BankPaymentDetailsChecker.CheckAccount("40817810099910004312"));
			Assert.False(BankPaymentDetailsChecker.CheckAccount("4081781009991000431A"));

			Assert.True(BankPaymentDetailsChecker.CheckAccountFreeReq("40702810400000000001"));
			Assert.False(BankPaymentDetailsChecker.CheckAccountFreeReq("40817810099910004312"));
			Assert.False(BankPaymentDetailsChecker.CheckAccountFreeReq("42301810000000000001"));
		}

		[Fact]
		public void CriticalFilesAreRequiredAfterDirectoriesAreMade()
		{
			using (var dir = new TestDirectory())
			{
				DirectoriesAndFilesChecker.CheckAndCreateDirectories();
				Assert.True(Directory.Exists(Path.Combine(dir.Path, "db")));

				// Без настроек клиент запускает конфигуратор
				Assert.Throws<FileNotFoundException>(() => DirectoriesAndFilesChecker.CheckCriticalFiles());
				foreach (var file in new[] { "AuthData.dat", "NetworkSettings.dat", "HardwareSettings.dat" })
					File.WriteAllText(Path.Combine(dir.Path, "config", file), "");
				DirectoriesAndFilesChecker.CheckCriticalFiles();
			}
		}
	}
}
