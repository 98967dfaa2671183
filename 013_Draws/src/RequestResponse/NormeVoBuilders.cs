/*
 * Builds the key=value request strings, joined by &, for the player, ticket, draw and win calls,
 * and defines two plain result holders. Each builder only formats its arguments, except
 * BuyTicketRequest and GetWinRequest, which also read the clock through TimeHelper. Money goes out
 * as whole hundredths: the decimal is multiplied by 100 and cast to long, which drops anything
 * smaller, so 12.345 becomes 1234.
 */
using System;
using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.Static;

namespace BellaTro.RequestResponse
{
    public class BuyTicketResult
    {
        public bool Success { get; set; }
        public string DrawID { get; set; }  // Идентификатор розыгрыша
        public DateTime DrawTime { get; set; }
        public string TicketNumber { get; set; }  // Номер сингла
        public string TicketID { get; set; }  // Идентификатор билета
        public string CheckText { get; set; }  // Текст для печати чека
        public string QrCode { get; set; }  // QR-код сингла
    }

    public class FinanceResult
    {
        public bool Success { get; set; }
        public decimal Sum { get; set; }
        public string Comment { get; set; }
    }

    public static class NormeVoRequestBuilder
    {
        public static string LoginRequest(long phoneNumber, string pinCode)
        {
            return $"PHONENUMBER={phoneNumber}&PINCODE={pinCode}";
        }

        public static string PlayerAddSummRequest(long phoneNumber, decimal sum)
        {
            return $"PHONENUMBER={phoneNumber}&SUM={(long)(sum * 100)}";
        }

        public static string OpenTicketRequest(long ticketID)
        {
            return $"TICKET_ID={ticketID}";
        }

        public static string PlayerTicketsRequest(long phoneNumber)
        {
            return $"PHONENUMBER={phoneNumber}";
        }

        public static string PlayerChangePinRequest(long phoneNumber, string oldPin, string newPin)
        {
            return $"PHONENUMBER={phoneNumber}&PINCODE={oldPin}&NEWPIN={newPin}";
        }

        public static string DrawGameRequest(NormeVoGame game)
        {
            return $"GAME_ID={(int)game}";
        }

        /// <summary>
        /// Only the five listed games get a reservation query, each asking for four tickets; any
        /// other game, including None, falls through to string.Empty.
        /// </summary>
        public static string ReserveTicketRequest(NormeVoGame game)
        {
            switch (game)
            {
                case NormeVoGame.Loto6x36:
                case NormeVoGame.RusLoto:
                case NormeVoGame.House:
                case NormeVoGame.GoldenShoe:
                case NormeVoGame.Bingo75:
                    var num = 4;
                    return $"GAME_ID={(int)game}&N_TICKETS_TO_RESERVE={num}&N_PREFERRED=0";
            }
            return string.Empty;
        }

        public static string BuyTicketRequest(NormeVoGame game, string combination, decimal combinationCost, long phonenumber, long drawNumber, int drawsCount, int multiplier, DateTime stopSale, bool autoBet)
        {
            // Games that GameHelper reports as bingo send flag value 8, all others send 0.
            var bet_flags = 0;
            if (GameHelper.ItsBingoGame(game))
                bet_flags = 8;

            // With autoBet the letter A is appended inside the quoted BET value, directly after
            // the combination.
            var auto = autoBet ? "A" : string.Empty;

            // If Moscow time is within 30 seconds of stopSale or past it, PREFERRED_DRAW is sent
            // as 0 instead of the chosen draw. For example, with stopSale 18:00:00 and now
            // 17:59:40, the check sees 18:00:10, so 0 is sent.
            var time = TimeHelper.MoscowTime(DateTime.UtcNow);
            if (time.AddSeconds(30) >= stopSale)
                drawNumber = 0;

            var permitted_time = TimeHelper.UnixTimeNow(out var tz);
            return $"REQUEST_TIME={permitted_time}&GAME_ID={(int)game}&BET=\"{combination}{auto}\"&BET_FLAGS={bet_flags}&PRICE_REQUESTED={(long)(combinationCost * 100)}&PLAYER_INFO_ID=1&PLAYER_INFO=\"7{phonenumber}\"&TZ=\"{tz}\"&DRAWS_NUMBER={drawsCount}&BET_MULTIPLIER={multiplier}&PREFERRED_DRAW={drawNumber}";
        }

        public static string GetWinRequest(long phoneNumber, long ticketID, string ticketPin, decimal sum)
        {
            // As in BuyTicketRequest, the phone is prefixed with 7 in PLAYER_INFO and REQUEST_TIME
            // comes from UnixTimeNow. The barcode is a fixed literal.
            return $"REQUEST_TIME={TimeHelper.UnixTimeNow(out _)}&ID_TICKET_TYPE=1&BARCODE=\"00000 00000 00000 00000 00000 00000 0000\"&PLAYER_INFO_ID=1&PLAYER_INFO=\"7{phoneNumber}\"&PLAYER_PIN={ticketPin}&TICKET_ID={ticketID}&DIVIDEND_REQUESTED={(long)(sum * 100)}";
        }
    }
}
