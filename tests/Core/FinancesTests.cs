using System;
using System.Linq;
using System.Reflection;
using Core.Finances.Commissions;
using Core.Finances.Dispenser;
using Core.Finances.Encashments;
using Core.Finances.Encashments.Model;
using Core.Finances.FiscalHistory;
using Core.Finances.Hopper;
using Core.Finances.Incomplete;
using Core.Finances.Payments;
using Core.Finances.Payments.Model;
using GUIModel.Logic;
using Tests.GUIModel;
using Xunit;

namespace Tests.Core
{
	public class FinancesTests : IClassFixture<CoreDirectory>
	{
		public FinancesTests()
		{
			GUIModelTests.EnsureCatalogue();
			PaymentBaseWrapper.Initialize(4321, "kiosk", "secret");
			EncashmentBaseWrapper.Initialize(4321, "kiosk", "secret");
		}

		[Fact]
		public void PaymentIsKeptAndFoundByNumberAndDate()
		{
			// Как в App: деньги внесены - незавершенный платеж сохранен; платеж создан и записан - незавершенный очищен
			var prepayment = new PrepayInfo { Provider = GUIModelWrapper.GetProviderById("1"), Requisites = "9123456789" };
			CommissionsWrapper.SetCurrentProvider(prepayment.Provider.Provider);
			prepayment.Moneys.Add(MoneyTypeEnum.Banknote, 100);
			prepayment.Amount = CommissionsWrapper.GetAmountTo(prepayment.AmountAll, prepayment.CoinSum);

			string provider, account;
			decimal amount, coinSum, cashlessSum;
			Assert.True(IncompleteWrapper.GetIncompletePayment(out provider, out account, out amount, out coinSum, out cashlessSum));
			Assert.Equal("9123456789", account);
			Assert.Equal(100m, amount);

			var payments = PaymentCreator.CreatePayment(prepayment, 700100, "тест");
			payments.ForEach(PaymentBaseWrapper.AddPaymentToBase);
			prepayment.Clear();

			Assert.False(IncompleteWrapper.GetIncompletePayment(out provider, out account, out amount, out coinSum, out cashlessSum));
			var found = PaymentBaseWrapper.FindPayment("89123456789", DateTime.Today);
			Assert.Equal(700100, found.TransactionId);
			Assert.Equal("1", found.ProviderId);
			Assert.Equal(100m, found.AmountAll);
			Assert.Null(PaymentBaseWrapper.FindPayment("89123456789", DateTime.Today.AddDays(-1)));
			// 20-значный счет длиннее номера транзакции: ищется как счет
			Assert.Null(PaymentBaseWrapper.FindPayment("40817810099910004312", DateTime.Today));
			Assert.Empty(PaymentBaseWrapper.FindPayments("40817810099910004312", DateTime.Today));
			Assert.Contains(PaymentBaseWrapper.GetNotSendedPayments(), x => x.TransactionId == 700100);

			PaymentBaseWrapper.MarkAsSendPayments(new long[] { 700100 });
			Assert.DoesNotContain(PaymentBaseWrapper.GetNotSendedPayments(), x => x.TransactionId == 700100);
		}

		[Fact]
		public void EncashmentIsCollectedWithItsDetails()
		{
			EncashmentBaseWrapper.AddMoney(MoneyTypeEnum.Banknote, 100);
			EncashmentBaseWrapper.AddMoney(MoneyTypeEnum.Banknote, 100);
			EncashmentBaseWrapper.AddMoney(MoneyTypeEnum.Coin, 5);
			EncashmentBaseWrapper.AddMoney(MoneyTypeEnum.Card, 300);

			EncashmentBaseWrapper.Collect(EncashmentTypeEnum.OnlyBillAcceptor);

			// Монеты и оплаты картой остаются до своей выемки
			Assert.Equal(5, EncashmentBaseWrapper.CurrentEncashment.TotalSum);
			Assert.Contains(EncashmentBaseWrapper.CurrentEncashment.Details, x => x.MoneyType == MoneyTypeEnum.Card);
			Encashment encashment = EncashmentBaseWrapper.GetNotRegisteredEncashments().OrderBy(x => x.Id).Last();
			Assert.Equal(2, encashment.BanknoteCount);
			Assert.Equal(200, encashment.BanknoteSum);
			Assert.Equal(0, encashment.CoinSum);
			var detail = Assert.Single(encashment.Details);
			Assert.Equal(100, detail.Nominal);
			Assert.Equal(2, detail.Count);

			EncashmentBaseWrapper.MarkEncashmentAsRegistered(encashment);
			Assert.DoesNotContain(EncashmentBaseWrapper.GetNotRegisteredEncashments(), x => x.Id == encashment.Id);
			EncashmentBaseWrapper.Collect(EncashmentTypeEnum.Full);
			Assert.True(EncashmentBaseWrapper.CurrentEncashment.IsEmpty);
		}

		[Fact]
		public void CashlessResetDropsOnlyCardsOfCurrentEncashment()
		{
			EncashmentBaseWrapper.AddMoney(MoneyTypeEnum.Card, 300);
			EncashmentBaseWrapper.AddMoney(MoneyTypeEnum.Banknote, 100);
			EncashmentBaseWrapper.AddMoney(MoneyTypeEnum.Coin, 5);

			EncashmentBaseWrapper.DumpCashless();
			Assert.DoesNotContain(EncashmentBaseWrapper.CurrentEncashment.Details, x => x.MoneyType == MoneyTypeEnum.Card);

			// Перезапуск обертки читает текущую инкассацию из БД
			typeof(EncashmentBaseWrapper).GetProperty("InitializeFlag", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			EncashmentBaseWrapper.Initialize(4321, "kiosk", "secret");
			Assert.DoesNotContain(EncashmentBaseWrapper.CurrentEncashment.Details, x => x.MoneyType == MoneyTypeEnum.Card);
			Assert.Equal(100, EncashmentBaseWrapper.CurrentEncashment.BanknoteSum);
			Assert.Equal(5, EncashmentBaseWrapper.CurrentEncashment.CoinSum);
			EncashmentBaseWrapper.Collect(EncashmentTypeEnum.Full);
		}

		[Fact]
		public void HopperDispenserAndFiscalHistoryKeepTheirCounts()
		{
			int coins = HopperWrapper.GetCoinsCount();
			Assert.Equal(coins + 30, HopperWrapper.AddCoins(30));
			Assert.Equal(0, HopperWrapper.AddCoins(-coins - 100));

			DispenserWrapper.SetBillsInCassete(10, 1);
			Assert.Equal(15, DispenserWrapper.AddBillsToCassete(5, 1)[1]);
			Assert.Equal(15, DispenserWrapper.GetBillsCount()[1]);

			FiscalHistoryWrapper.SaveFiscalHistoryPayment(700200, "ФИСКАЛЬНЫЙ ЧЕК", "t=20261210T1200&s=100.00");
			string text, qr;
			Assert.True(FiscalHistoryWrapper.GetFiscalHistoryPayment(700200, out text, out qr));
			Assert.Equal("ФИСКАЛЬНЫЙ ЧЕК", text);
			Assert.Equal("t=20261210T1200&s=100.00", qr);
			Assert.False(FiscalHistoryWrapper.GetFiscalHistoryPayment(700201, out text, out qr));
		}

		[Fact]
		public void CommissionFromProfileInsideAndOutsideItsRange()
		{
			const string xml = "<response><profile-list><profile id=\"7\"><profile-data order=\"1\" from-amount=\"0\" to-amount=\"1000\" com-percent=\"5\" com-min=\"10\" /></profile></profile-list>"
				+ "<commissions><commission for-service-id=\"2\" profile=\"7\">3</commission></commissions></response>";
			CommissionsWrapper.UpdateCommission(CommissionParser.Parse(xml, 4321));

			CommissionsWrapper.SetCurrentProvider(GUIModelWrapper.GetProviderById("2").Provider);

			Assert.Equal(90m, CommissionsWrapper.GetAmountTo(100, 0));    // 5% меньше минимума 10
			Assert.Equal(950m, CommissionsWrapper.GetAmountTo(1000, 0));   // 5%
			Assert.Equal(1940m, CommissionsWrapper.GetAmountTo(2000, 0));  // вне профиля - фиксированные 3%
			CommissionsWrapper.SetCurrentProvider(GUIModelWrapper.GetProviderById("1").Provider);
			Assert.Equal(2000m, CommissionsWrapper.GetAmountTo(2000, 0));
		}
	}
}
