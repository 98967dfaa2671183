using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.RequestResponse;
using BellaTro.Static;
using Xunit;

namespace Tests.BellaTro
{
	public class LotteryTests
	{
		private static string Time(DateTime moscow)
		{
			return moscow.ToString("yyyy-MM-ddTHH:mm", CultureInfo.InvariantCulture);
		}

		[Fact]
		public void RequestStrings()
		{
			Assert.Equal("PHONENUMBER=9161234567&PINCODE=123456", NormeVoRequestBuilder.LoginRequest(9161234567, "123456"));
			Assert.Equal("PHONENUMBER=9161234567&SUM=-15050", NormeVoRequestBuilder.PlayerAddSummRequest(9161234567, -150.5m));
			Assert.Equal("TICKET_ID=42", NormeVoRequestBuilder.OpenTicketRequest(42));
			Assert.Equal("PHONENUMBER=9161234567", NormeVoRequestBuilder.PlayerTicketsRequest(9161234567));
			Assert.Equal("PHONENUMBER=9161234567&PINCODE=123456&NEWPIN=654321", NormeVoRequestBuilder.PlayerChangePinRequest(9161234567, "123456", "654321"));
			Assert.Equal("GAME_ID=28102", NormeVoRequestBuilder.DrawGameRequest(NormeVoGame.Joker));
			Assert.Equal("GAME_ID=7103&N_TICKETS_TO_RESERVE=4&N_PREFERRED=0", NormeVoRequestBuilder.ReserveTicketRequest(NormeVoGame.RusLoto));
			Assert.Equal(string.Empty, NormeVoRequestBuilder.ReserveTicketRequest(NormeVoGame.Joker));
			Assert.Matches(@"^REQUEST_TIME=\d+&ID_TICKET_TYPE=1&BARCODE=""00000 00000 00000 00000 00000 00000 0000""&PLAYER_INFO_ID=1&PLAYER_INFO=""79161234567""&PLAYER_PIN=1234&TICKET_ID=42&DIVIDEND_REQUESTED=50000$",
				NormeVoRequestBuilder.GetWinRequest(9161234567, 42, "1234", 500));

			// Цена в копейках не зависит от культуры (в русской - запятая)
			var culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
			try
			{
				var saleStop = TimeHelper.MoscowTime(DateTime.UtcNow).AddHours(1);
				Assert.Matches(@"^REQUEST_TIME=\d+&GAME_ID=5101&BET=""1#2#3#4#5#6A""&BET_FLAGS=0&PRICE_REQUESTED=15000&PLAYER_INFO_ID=1&PLAYER_INFO=""79161234567""&TZ=""[+-]\d\d:\d\d""&DRAWS_NUMBER=2&BET_MULTIPLIER=1&PREFERRED_DRAW=777$",
					NormeVoRequestBuilder.BuyTicketRequest(NormeVoGame.Loto6x45, "1#2#3#4#5#6", 150m, 9161234567, 777, 2, 1, saleStop, true));
				// Меньше чем за 30 секунд до остановки продаж тираж выбирает шлюз; бинго-билет - с флагом 8
				Assert.EndsWith("PREFERRED_DRAW=0", NormeVoRequestBuilder.BuyTicketRequest(NormeVoGame.RusLoto, "T1", 100m, 9161234567, 777, 1, 1, saleStop.AddHours(-1), false));
				Assert.Contains("&BET_FLAGS=8&", NormeVoRequestBuilder.BuyTicketRequest(NormeVoGame.RusLoto, "T1", 100m, 9161234567, 777, 1, 1, saleStop, false));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void PlayerLogsInOnlyWithPhoneAndPin()
		{
			LotteryPlayer.LogIn(916123456, "123456");
			Assert.Equal(0, LotteryPlayer.PhoneNumber);
			LotteryPlayer.LogIn(9161234567, "1234");
			Assert.Equal(0, LotteryPlayer.PhoneNumber);

			LotteryPlayer.LogIn(9161234567, "123456");
			Assert.False(LotteryPlayer.LoggedIn);
			LotteryPlayer.ChangeBalance(250);
			Assert.True(LotteryPlayer.LoggedIn);
			LotteryPlayer.LogOut();
		}

		[Fact]
		public void AnswersAreParsed()
		{
			using (var draws = new NormeVoResponseParser("RESULT=0&OTHERDRAWS=\"101:2026-12-31T20:00;102:2027-01-01T13:00\""))
				Assert.Equal(new Dictionary<long, DateTime> { { 101, new DateTime(2026, 12, 31, 20, 0, 0) }, { 102, new DateTime(2027, 1, 1, 13, 0, 0) } }, draws.GetDrawsDict("OTHERDRAWS"));

			using (var reserve = new NormeVoResponseParser("RESULT=0&N_TICKETS=2&TICKET1_ID=\"A1\"&TICKET1_BET=\"1#2*3#4\"&TICKET2_ID=\"A2\"&TICKET2_BET=\"5#6*7#8\""))
				Assert.Equal(new Dictionary<string, string> { { "A1", "1#2*3#4" }, { "A2", "5#6*7#8" } }, reserve.GetTickets());

			using (var sold = new NormeVoResponseParser("RESULT=0&DRAW_ID=777&DRAW_TIME=2026-12-31T20:00&TICKET_NUMBER=0001&TICKET_ID=555&CHECK_TEXT=\"<b>АО \"\"Лото\"\"</b>&amp\"&QR_CODE=\"t=1&s=150\""))
			{
				var ticket = sold.GetTicketResult();
				Assert.True(ticket.Success);
				Assert.Equal("777", ticket.DrawID);
				Assert.Equal(new DateTime(2026, 12, 31, 20, 0, 0), ticket.DrawTime);
				Assert.Equal("<b>АО \"Лото\"</b>&amp", ticket.CheckText);
				Assert.Equal("t=1&s=150", ticket.QrCode);
			}
			using (var refused = new NormeVoResponseParser("RESULT=5&MESSAGE=\"Тираж закрыт\""))
				Assert.False(refused.GetTicketResult().Success);

			using (var win = new NormeVoResponseParser("RESULT=0&SUM=1500.50"))
				Assert.Equal(1500.50m, win.GetWinResult().Sum);

			using (var history = new NormeVoResponseParser("RESULT=0&N_TICKETS=1&T1_ID=555&T1_NUMBER=\"0001\"&T1_GAME_ID=5101&T1_DRAW=777&T1_DRAW_TIME=2026-12-31T20:00&T1_RESULT=0&T1_WIN=300&T1_CLOSED=0&T1_MESSAGE=\"Выигрыш\""))
			{
				var ticket = Assert.Single(history.GetHistory());
				Assert.Equal(555, ticket.TicketID);
				Assert.Equal(NormeVoGame.Loto6x45, ticket.GameType);
				Assert.Equal("Loto6x45.png", ticket.TicketImage);
				Assert.Equal(300m, ticket.WinSum);
				Assert.False(ticket.Closed);
			}
		}
	}
}
