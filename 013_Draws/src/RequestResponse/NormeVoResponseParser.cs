using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BellaTro.Enums;
using BellaTro.Helpers;

namespace BellaTro.RequestResponse
{
    /// <summary>
    /// Разбор ответа лотерейного шлюза. Ответ, как и запрос, - пары KEY=VALUE через «&amp;»;
    /// строка в кавычках может содержать «&amp;», кавычка внутри нее удваивается; деньги - в рублях
    /// с точкой, время - московское, yyyy-MM-ddTHH:mm; списки внутри значения - через «#».
    /// Ошибка ответа - RESULT, отличный от 0, и текст в MESSAGE.
    /// </summary>
    public class NormeVoResponseParser : IDisposable
    {
        private const string TimeFormat = "yyyy-MM-ddTHH:mm";

        private Dictionary<string, string> values = new Dictionary<string, string>();

        public NormeVoResponseParser(string answer)
        {
            int i = 0;
            answer = answer ?? string.Empty;
            while (i < answer.Length)
            {
                int eq = answer.IndexOf('=', i);
                if (eq < 0)
                {
                    break;
                }
                string key = answer.Substring(i, eq - i);
                var value = new StringBuilder();
                i = eq + 1;
                if (i < answer.Length && answer[i] == '"')
                {
                    for (i++; i < answer.Length; i++)
                    {
                        if (answer[i] == '"' && (i + 1 == answer.Length || answer[i + 1] != '"'))
                        {
                            i++;
                            break;
                        }
                        if (answer[i] == '"')
                        {
                            i++;
                        }
                        value.Append(answer[i]);
                    }
                }
                else
                {
                    int amp = answer.IndexOf('&', i);
                    amp = amp < 0 ? answer.Length : amp;
                    value.Append(answer, i, amp - i);
                    i = amp;
                }
                values[key] = value.ToString();
                i++;
            }
        }

        public string GetString(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public int GetInteger(string key)
        {
            return int.Parse(values[key], CultureInfo.InvariantCulture);
        }

        public decimal GetDecimal(string key)
        {
            return decimal.Parse(values[key], CultureInfo.InvariantCulture);
        }

        public DateTime GetDateTime(string key)
        {
            return DateTime.ParseExact(values[key], TimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Числа списка «a#b#c»
        /// </summary>
        public decimal[] GetDecimals(string key)
        {
            return GetString(key).Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => decimal.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// Тиражи «номер:время;номер:время»
        /// </summary>
        public Dictionary<long, DateTime> GetDrawsDict(string key)
        {
            return GetString(key).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Split(new[] { ':' }, 2))
                .ToDictionary(x => long.Parse(x[0], CultureInfo.InvariantCulture), x => DateTime.ParseExact(x[1], TimeFormat, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Зарезервированные билеты: TICKETn_ID - TICKETn_BET
        /// </summary>
        public Dictionary<string, string> GetTickets()
        {
            var tickets = new Dictionary<string, string>();
            for (int n = 1; n <= GetInteger("N_TICKETS"); n++)
            {
                tickets.Add(values["TICKET" + n + "_ID"], values["TICKET" + n + "_BET"]);
            }
            return tickets;
        }

        /// <summary>
        /// История билетов игрока: Tn_ID, Tn_NUMBER, Tn_GAME_ID, Tn_DRAW, Tn_DRAW_TIME, Tn_RESULT, Tn_WIN, Tn_CLOSED, Tn_MESSAGE
        /// </summary>
        public List<TicketHelper> GetHistory()
        {
            var history = new List<TicketHelper>();
            for (int n = 1; n <= GetInteger("N_TICKETS"); n++)
            {
                string t = "T" + n + "_";
                history.Add(new TicketHelper
                {
                    TicketID = long.Parse(values[t + "ID"], CultureInfo.InvariantCulture),
                    TicketNumber = GetString(t + "NUMBER"),
                    GameType = (NormeVoGame)GetInteger(t + "GAME_ID"),
                    DrawNumber = long.Parse(values[t + "DRAW"], CultureInfo.InvariantCulture),
                    DrawTime = GetDateTime(t + "DRAW_TIME"),
                    ResultCode = GetInteger(t + "RESULT"),
                    WinSum = GetDecimal(t + "WIN"),
                    Closed = GetString(t + "CLOSED") == "1",
                    Message = GetString(t + "MESSAGE")
                });
            }
            return history;
        }

        /// <summary>
        /// Ответ на выплату выигрыша
        /// </summary>
        public FinanceResult GetWinResult()
        {
            bool success = GetInteger("RESULT") == 0;
            return new FinanceResult
            {
                Success = success,
                Sum = success ? GetDecimal("SUM") : 0,
                Comment = GetString("MESSAGE")
            };
        }

        /// <summary>
        /// Ответ на продажу билета
        /// </summary>
        public BuyTicketResult GetTicketResult()
        {
            if (GetInteger("RESULT") != 0)
            {
                return new BuyTicketResult { Success = false };
            }
            return new BuyTicketResult
            {
                Success = true,
                DrawID = GetString("DRAW_ID"),
                DrawTime = GetDateTime("DRAW_TIME"),
                TicketNumber = GetString("TICKET_NUMBER"),
                TicketID = GetString("TICKET_ID"),
                CheckText = GetString("CHECK_TEXT"),
                QrCode = GetString("QR_CODE")
            };
        }

        public void Dispose()
        {
            values = null;
        }
    }
}
