using System.Collections.Generic;
using Core.Checks;
using Core.Checks.Settings;
using Core.Finances.Encashments;
using Core.Finances.Encashments.Model;
using Core.Finances.Payments.Model;
using GUIModel.Logic;
using Tests.GUIModel;
using Xunit;

namespace Tests.Core
{
	public class ReceiptTests : IClassFixture<CoreDirectory>
	{
		private static Dictionary<ReceiptField, string> Fields()
		{
			return new Dictionary<ReceiptField, string>
			{
				{ ReceiptField.BrandName, "ПЛАТЕЖНЫЙ АГЕНТ" }, { ReceiptField.Performer, "ООО Агент" }, { ReceiptField.PerformerITN, "7707083893" },
				{ ReceiptField.Address, "ул. Ленина, 1" }, { ReceiptField.Support, "8-800-000-00-00" }, { ReceiptField.Transaction, "700300" },
				{ ReceiptField.Terminal, "4321" }, { ReceiptField.Date, "10.12.2026" }, { ReceiptField.Time, "12:00" }, { ReceiptField.DateTime, "10.12.26 12:00" },
				{ ReceiptField.SumAll, "100.00 р." }, { ReceiptField.Sum, "95.00 р." }, { ReceiptField.Commission, "5.00 р." }, { ReceiptField.Provider, "МТС" },
				{ ReceiptField.Account, "9123456789" }, { ReceiptField.BrandSite, "www.payment-agent.example" }, { ReceiptField.FiscalSign, "0123456789" }
			};
		}

		[Fact]
		public void PaymentReceiptsHoldTheirFields()
		{
			GUIModelTests.EnsureCatalogue();
			var provider = GUIModelWrapper.GetProviderById("1").Provider;

			foreach (ReceiptType type in new[] { ReceiptType.Regular, ReceiptType.Short, ReceiptType.Law })
			{
				ChecksWrapper.Initialize(4321, new ReceiptSettings { Type = type, BoldFields = { ReceiptField.SumAll } });
				string text = ChecksWrapper.GetReceiptText(Fields(), provider);

				foreach (string value in new[] { "ПЛАТЕЖНЫЙ АГЕНТ", "7707083893", "700300", "<b>100.00 р.</b>", "95.00 р.", "5.00 р.", "+7 (912) 345-67-89", "без акцептования МТС" })
					Assert.True(text.Contains(value), type + ": " + value);
				Assert.Equal(type == ReceiptType.Law, text.Contains("ФП: 0123456789"));
			}

			// Короткий фискальный текст - без шапки
			string fiscal = ChecksWrapper.GetFiscalReceiptText(Fields(), provider, true);
			Assert.Contains("Номер транзакции: 700300", fiscal);
			Assert.DoesNotContain("ИТОГ", fiscal);
		}

		[Fact]
		public void EncashmentReceiptForCurrentAndStoredEncashment()
		{
			EncashmentBaseWrapper.Initialize(4321, "kiosk", "secret");
			ChecksWrapper.Initialize(4321, ReceiptSettings.Default);
			EncashmentBaseWrapper.AddMoney(MoneyTypeEnum.Banknote, 500);
			EncashmentBaseWrapper.AddMoney(MoneyTypeEnum.Banknote, 500);
			EncashmentBaseWrapper.AddMoney(MoneyTypeEnum.Coin, 10);

			// Как в меню администратора: текст чека, затем выемка
			string current = ChecksWrapper.GetEncashmentText(EncashmentBaseWrapper.CurrentEncashment, EncashmentTypeEnum.Full, "Иванов", "ул. Ленина, 1", "Спасибо");
			EncashmentBaseWrapper.Collect(EncashmentTypeEnum.Full);

			foreach (string value in new[] { "Номер терминала: 4321", "Иванов", "ул. Ленина, 1", "500 руб. x 2 = 1000 руб.", "100 руб. x 0 = 0 руб.", "10 руб. x 1 = 10 руб.", "Итого: 1010 руб.", "Спасибо" })
				Assert.True(current.Contains(value), value);
			Assert.Equal(string.Empty, ChecksWrapper.GetEncashmentText(EncashmentBaseWrapper.CurrentEncashment, EncashmentTypeEnum.Full, "Иванов", "", ""));

			Encashment stored = EncashmentBaseWrapper.GetAllEncashments().Find(x => x.TotalSum == 1010);
			string duplicate = ChecksWrapper.GetEncashmentText(stored, "Петров", "ул. Ленина, 1", "");
			Assert.Contains("Инкассация № " + stored.Id, duplicate);
			Assert.Contains("500 руб. x 2 = 1000 руб.", duplicate);
			Assert.Contains("Итого: 1010 руб.", duplicate);
		}
	}
}
