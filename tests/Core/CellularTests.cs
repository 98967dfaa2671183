using System.Data.SQLite;
using Core.Cellular.DEF;
using Core.Cellular.Helpers;
using Core.Cellular.MNP;
using Xunit;

namespace Tests.Core
{
	public class CellularTests : IClassFixture<CoreDirectory>
	{
		private static void Execute(string dbase, string sql)
		{
			using (var connection = new SQLiteConnection("Data Source=repository/" + dbase + ";"))
			using (var command = new SQLiteCommand(sql, connection))
			{
				connection.Open();
				command.ExecuteNonQuery();
			}
		}

		[Fact]
		public void OperatorIsFoundForPortedNumberThenByRange()
		{
			// Базы пусты при первом запуске; данные справочников поставляются в repository/
			DEFCodesWrapper.Initialize();
			MNPWrapper.Initialize();
			Execute("DEF.db", "DELETE FROM DEF; INSERT INTO DEF VALUES (912, 3000000, 3999999, '1', 'Свердловская область'), (912, 4000000, 4999999, '2', 'Воронежская обл.');");
			Execute("MNP.db", "DELETE FROM MNP; INSERT INTO MNP VALUES ('9124000001', '3');");

			int defCode = 0;
			Assert.Equal("1", DEFCodesWrapper.GetProviderByPhone("9123456789", ref defCode));
			Assert.Equal(66, defCode);
			Assert.Null(MNPWrapper.GetProviderByPhone("9123456789"));

			// Перенесенный номер: оператор из MNP, регион - по-прежнему по диапазону
			Assert.Equal("3", MNPWrapper.GetProviderByPhone("9124000001"));
			Assert.Equal("3", CellularHelper.GetProviderId("9124000001"));
			Assert.Equal("2", DEFCodesWrapper.GetProviderByPhone("9124000001", ref defCode));
			Assert.Equal(36, defCode);

			Assert.Null(DEFCodesWrapper.GetProviderByPhone("9125000000", ref defCode));
			Assert.Equal(int.MinValue, defCode);
			Assert.Equal("unknown", CellularHelper.GetProviderId("9125000000"));
		}

		[Fact]
		public void PhoneFormats()
		{
			Assert.Equal("9123456789", PhoneFormatter.FormatPhone("+7 (912) 345-67-89", NumberFormatEnum.Digit10));
			Assert.Equal("79123456789", PhoneFormatter.FormatPhone("89123456789", NumberFormatEnum.Digit11));
			Assert.Equal("+7 (912) 345-67-89", PhoneFormatter.FormatPhone("9123456789", NumberFormatEnum.Readable));
			Assert.Equal("12345", PhoneFormatter.FormatPhone("12345", NumberFormatEnum.Digit10));
		}
	}
}
