/*
 * Holds, in process-wide static properties, the game, draw, phone, combination and betting options
 * of the purchase being prepared; their names mirror BuyTicketRequest's parameters. Clear returns
 * every field to its empty state.
 */
using System;
using BellaTro.Enums;

namespace BellaTro.Static
{
    public static class LotteryCurrentGame
    {
        public static NormeVoGame Game { get; set; }
        public static long DrawNumber { get; set; }
        public static DateTime StopSale { get; set; }
        public static long PhoneNumber { get; set; }
        public static bool AutoBet { get; set; }
        public static string Combination { get; set; }
        public static decimal CombinationCost { get; set; }
        public static int DrawsCount { get; set; }
        public static int Multiplier { get; set; }
        public static bool SpecialDraw { get; set; }

        /// <summary>
        /// Adds a leading 8 and a mask, e.g. 9161234567 gives 8(916)123-45-67.
        /// </summary>
        public static string PhoneString { get { return $"8{PhoneNumber:(###)###-##-##}"; } }

        public static void Clear()
        {
            Game = NormeVoGame.None;
            StopSale = new DateTime(1990, 1, 1);
            DrawNumber = 0;
            PhoneNumber = 0;
            Combination = string.Empty;
            AutoBet = false;
            CombinationCost = 0;
            DrawsCount = Multiplier = 0;
            SpecialDraw = false;
        }


    }
}
