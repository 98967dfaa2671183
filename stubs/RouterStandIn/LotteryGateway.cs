// Stand-in for the lottery gateway behind the payment server (messages 88.0 and 88.1): draws every hour from now,
// reserved bingo tickets, sold tickets, wins and the players' balances, all kept in memory. A player is registered
// by the first 88.1 login of its phone; its balance rises with the kiosk's lottery payments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.RequestResponse;

namespace RouterStandIn
{
	public class LotteryGateway
	{
		private const string TimeFormat = "yyyy-MM-ddTHH:mm";

		private class Player
		{
			public string Pin;
			public decimal Balance;
		}

		private class Ticket
		{
			public long Id;
			public long Number;
			public NormeVoGame Game;
			public long Draw;
			public DateTime DrawTime;
			public decimal Price;
			public long Phone;
			public bool Closed;

			/// <summary>
			/// Выигрывает каждый третий билет, когда его тираж прошел: вдвое больше цены
			/// </summary>
			public decimal Win
			{
				get { return DrawTime <= TimeHelper.MoscowTime(DateTime.UtcNow) && Number % 3 == 0 ? Price * 2 : 0; }
			}
		}

		private readonly Dictionary<long, Player> players = new Dictionary<long, Player>();
		private readonly List<Ticket> tickets = new List<Ticket>();
		private readonly Random random = new Random();
		private long nextId = 1000;

		/// <summary>
		/// Цена комбинации, руб.
		/// </summary>
		public decimal MinPrice { get; set; } = 100;

		/// <summary>
		/// Платеж киоска на лотерейного провайдера (счет - телефон игрока) пополняет баланс игрока: пополнение (4050d),
		/// сдача и возврат на баланс (4050r), полученный выигрыш (4050c). Вызывается один раз на платеж
		/// </summary>
		public void Credit(string providerId, string account, decimal sum)
		{
			long phone;
			Player player;
			lock (players)
			{
				if ((providerId == "4050d" || providerId == "4050r" || providerId == "4050c") && long.TryParse(account, out phone) && players.TryGetValue(phone, out player))
				{
					player.Balance += sum;
				}
			}
		}

		/// <summary>
		/// Тираж каждый час; ближайший - в начале часа, который наступит через час и больше
		/// </summary>
		private static DateTime NextDraw(int next)
		{
			var now = TimeHelper.MoscowTime(DateTime.UtcNow);
			return new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0).AddHours(2 + next);
		}

		private static long DrawNumber(DateTime drawTime)
		{
			return (long)(drawTime - new DateTime(2020, 1, 1)).TotalHours;
		}

		/// <summary>
		/// Запрос 88.0 по коду сообщения
		/// </summary>
		public string Answer(int messageId, string request)
		{
			lock (players)
			{
				using (var values = new NormeVoResponseParser(request))
				{
					switch ((NormeVoRequest)messageId)
					{
						case NormeVoRequest.GetDraw:
							DateTime draw = NextDraw(0);
							return Pairs("RESULT", 0, "DRAW_NUMBER", DrawNumber(draw), "DRAW_TIME", draw, "SALE_STOP", draw, "MIN_PRICE", MinPrice,
								"JACKPOT", "1000000#0", "MULTIPLE_DRAWS", "1#2#5#10", "MULTIPLIERS", "1#2#3",
								"OTHERDRAWS", string.Join(";", new[] { 1, 2 }.Select(n => DrawNumber(NextDraw(n)) + ":" + NextDraw(n).ToString(TimeFormat, CultureInfo.InvariantCulture))),
								"SPECIAL_DRAW", values.GetInteger("GAME_ID") == (int)NormeVoGame.RusLoto ? DrawNumber(NextDraw(2)) : 0);
						case NormeVoRequest.ReserveTicket:
							var reserve = new List<object> { "RESULT", 0, "N_TICKETS", 4 };
							for (int n = 1; n <= 4; n++)
							{
								reserve.AddRange(new object[] { "TICKET" + n + "_ID", "R" + nextId++, "TICKET" + n + "_BET", BingoCard() });
							}
							return Pairs(reserve.ToArray());
						case NormeVoRequest.SellTicket:
							return Sell(values);
						case NormeVoRequest.PayWin:
							var ticket = tickets.FirstOrDefault(t => t.Id == long.Parse(values.GetString("TICKET_ID")) && "7" + t.Phone == values.GetString("PLAYER_INFO"));
							if (ticket == null || ticket.Closed || ticket.Win == 0)
							{
								return Pairs("RESULT", 4, "MESSAGE", "Выигрыш не найден");
							}
							// на баланс выигрыш зачисляется платежом 4050c, который киоск отправит следом
							ticket.Closed = true;
							return Pairs("RESULT", 0, "SUM", ticket.Win);
						default:
							return Pairs("RESULT", 1, "MESSAGE", "Запрос не поддерживается");
					}
				}
			}
		}

		/// <summary>
		/// Запрос 88.1 кабинета игрока
		/// </summary>
		public string PlayerAnswer(int requestType, string request)
		{
			lock (players)
			{
				using (var values = new NormeVoResponseParser(request))
				{
					long phone;
					long.TryParse(values.GetString("PHONENUMBER"), out phone);
					Player player;
					players.TryGetValue(phone, out player);
					switch ((NormeVoPlayerRequest)requestType)
					{
						case NormeVoPlayerRequest.Login:
							// незнакомый телефон регистрируется со своим PIN-кодом и нулевым балансом
							if (player == null)
							{
								players[phone] = player = new Player { Pin = values.GetString("PINCODE") };
							}
							return player.Pin == values.GetString("PINCODE")
								? Pairs("RESULT", 0, "BALANCE", player.Balance)
								: Pairs("RESULT", 1, "MESSAGE", "Неверный номер телефона или PIN-код");
						case NormeVoPlayerRequest.ChangeSum:
							if (player == null)
							{
								return Pairs("RESULT", 1, "MESSAGE", "Игрок не найден");
							}
							decimal balance = player.Balance + values.GetDecimal("SUM") / 100;
							if (balance < 0)
							{
								return Pairs("RESULT", 2, "MESSAGE", "Недостаточно средств", "BALANCE", player.Balance);
							}
							player.Balance = balance;
							return Pairs("RESULT", 0, "BALANCE", balance);
						case NormeVoPlayerRequest.ChangePassword:
							if (player == null || player.Pin != values.GetString("PINCODE"))
							{
								return Pairs("RESULT", 1, "MESSAGE", "Неверный PIN-код");
							}
							player.Pin = values.GetString("NEWPIN");
							return Pairs("RESULT", 0);
						case NormeVoPlayerRequest.TicketsHistory:
							var own = tickets.Where(t => t.Phone == phone).ToList();
							var history = new List<object> { "RESULT", 0, "N_TICKETS", own.Count };
							for (int n = 1; n <= own.Count; n++)
							{
								var t = own[n - 1];
								string p = "T" + n + "_";
								history.AddRange(new object[] { p + "ID", t.Id, p + "NUMBER", t.Number.ToString("0000"), p + "GAME_ID", (int)t.Game, p + "DRAW", t.Draw, p + "DRAW_TIME", t.DrawTime,
									p + "RESULT", t.Win > 0 && !t.Closed ? 0 : 3, p + "WIN", t.Win, p + "CLOSED", t.Closed ? 1 : 0, p + "MESSAGE", t.Win > 0 ? "Выигрыш" : "Без выигрыша" });
							}
							return Pairs(history.ToArray());
						default:
							return Pairs("RESULT", 0);
					}
				}
			}
		}

		/// <summary>
		/// Продажа билета: цена в копейках не меньше цены комбинации, тираж - выбранный игроком или ближайший
		/// </summary>
		private string Sell(NormeVoResponseParser values)
		{
			decimal price = values.GetDecimal("PRICE_REQUESTED") / 100;
			if (price < MinPrice)
			{
				return Pairs("RESULT", 3, "MESSAGE", "Неверная стоимость ставки");
			}
			long preferred = long.Parse(values.GetString("PREFERRED_DRAW"));
			DateTime drawTime = NextDraw(0);
			var ticket = new Ticket
			{
				Id = nextId++,
				Number = tickets.Count + 1,
				Game = (NormeVoGame)values.GetInteger("GAME_ID"),
				Draw = preferred > 0 ? preferred : DrawNumber(drawTime),
				DrawTime = drawTime,
				Price = price,
				Phone = long.Parse(values.GetString("PLAYER_INFO").Substring(1))
			};
			tickets.Add(ticket);
			string check = string.Format("<center><b>{0}</b></center>\r\nТираж № {1}\r\nБилет № {2:0000}\r\nСтавка: {3}\r\nСтоимость: {4} р.\r\n<hr />",
				ticket.Game, ticket.Draw, ticket.Number, values.GetString("BET"), price.ToString(CultureInfo.InvariantCulture));
			return Pairs("RESULT", 0, "DRAW_ID", ticket.Draw, "DRAW_TIME", drawTime, "TICKET_NUMBER", ticket.Number.ToString("0000"), "TICKET_ID", ticket.Id.ToString(),
				"CHECK_TEXT", check, "QR_CODE", string.Format("t={0}&s={1}", ticket.Id, price.ToString(CultureInfo.InvariantCulture)));
		}

		/// <summary>
		/// Карточка бинго: три строки по пять чисел, в строке по возрастанию
		/// </summary>
		private string BingoCard()
		{
			var numbers = Enumerable.Range(1, 90).OrderBy(n => random.Next()).Take(15).ToArray();
			return string.Join("*", Enumerable.Range(0, 3).Select(row => string.Join("#", numbers.Skip(row * 5).Take(5).OrderBy(n => n))));
		}

		/// <summary>
		/// Ответ вида KEY=VALUE&amp;...: строки в кавычках (кавычка удваивается), деньги в рублях с точкой, время московское
		/// </summary>
		private static string Pairs(params object[] keysAndValues)
		{
			var answer = new StringBuilder();
			for (int i = 0; i < keysAndValues.Length; i += 2)
			{
				object value = keysAndValues[i + 1];
				string text = value is DateTime time ? time.ToString(TimeFormat, CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
				if (value is string)
				{
					text = "\"" + text.Replace("\"", "\"\"") + "\"";
				}
				answer.Append(i == 0 ? string.Empty : "&").Append(keysAndValues[i]).Append('=').Append(text);
			}
			return answer.ToString();
		}
	}
}
