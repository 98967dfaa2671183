/*
 * Keeps one draw object per game in static properties for the life of the process. The static
 * constructor fills all eighteen with placeholders. AllDraws gathers them into a fresh array on
 * every access, ActiveDraws filters it by IsActive, and FirstNextDraw picks the earliest active
 * draw still open for sale. DrawsWasLoaded is derived from FirstNextDraw, so it is true only while
 * such a draw exists.
 */
using System;
using System.Linq;
using BellaTro.Draws;
using BellaTro.Helpers;

namespace BellaTro.Static
{
    public static class LotteryDraws
    {
        static LotteryDraws()
        {
            //Кэширую розыгрыши что бы не создавать каждый раз
            var tempPrices = new decimal[1];
            var tempDate = new DateTime(1990, 1, 1);
            JokerDraw = new DrawJoker(-1, tempDate, tempDate, 0.0M, tempPrices);
            Loto4x20Draw = new DrawLoto4x20(-1, tempDate, tempDate, 0.0M, tempPrices);
            RusLotoDraw = new DrawRusLoto(-1, tempDate, tempDate, 0.0M, tempPrices);
            Bingo75Draw = new DrawBingo75(-1, tempDate, tempDate, 0.0M, tempPrices);
            Loto6x45Draw = new DrawLoto6x45(-1, tempDate, tempDate, 0.0M, tempPrices);
            MatchBallDraw = new DrawMatchBall(-1, tempDate, tempDate, 0.0M, tempPrices);
            Loto5x36Draw = new DrawLoto5x36(-1, tempDate, tempDate, 0.0M, tempPrices);
            ZodiacDraw = new DrawZodiac(-1, tempDate, tempDate, 0.0M, tempPrices);
            RapidoDraw = new DrawRapido(-1, tempDate, tempDate, 0.0M, tempPrices);
            Rapido2Draw = new DrawRapido2(-1, tempDate, tempDate, 0.0M, tempPrices);
            Loto12x24Draw = new DrawLoto12x24(-1, tempDate, tempDate, 0.0M, tempPrices);
            DuelDraw = new DrawDuel(-1, tempDate, tempDate, 0.0M, tempPrices);
            Top3Draw = new DrawTop3(-1, tempDate, tempDate, 0.0M, tempPrices);
            KenoDraw = new DrawKeno(-1, tempDate, tempDate, 0.0M, tempPrices);
            HouseDraw = new DrawHouse(-1, tempDate, tempDate, 0.0M, tempPrices);
            Loto6x36Draw = new DrawLoto6x36(-1, tempDate, tempDate, 0.0M, tempPrices);
            GoldenShoeDraw = new DrawGoldenShoe(-1, tempDate, tempDate, 0.0M, tempPrices);
            Loto7x49Draw = new DrawLoto7x49(-1, tempDate, tempDate, 0.0M, tempPrices);
        }

        public static DrawJoker JokerDraw { get; set; }
        public static DrawLoto4x20 Loto4x20Draw { get; set; }
        public static DrawLoto6x45 Loto6x45Draw { get; set; }
        public static DrawMatchBall MatchBallDraw { get; set; }
        public static DrawLoto5x36 Loto5x36Draw { get; set; }
        public static DrawZodiac ZodiacDraw { get; set; }
        public static DrawRapido RapidoDraw { get; set; }
        public static DrawRapido2 Rapido2Draw { get; set; }
        public static DrawLoto12x24 Loto12x24Draw { get; set; }
        public static DrawDuel DuelDraw { get; set; }
        public static DrawTop3 Top3Draw { get; set; }
        public static DrawKeno KenoDraw { get; set; }
        public static DrawLoto7x49 Loto7x49Draw { get; set; }

        public static DrawBingo75 Bingo75Draw { get; set; }
        public static DrawGoldenShoe GoldenShoeDraw { get; set; }
        public static DrawHouse HouseDraw { get; set; }
        public static DrawLoto6x36 Loto6x36Draw { get; set; }
        public static DrawRusLoto RusLotoDraw { get; set; }

        /// <summary>
        /// Lists all eighteen draws. A game property added above must also be added here, or
        /// ActiveDraws and FirstNextDraw will never see it.
        /// </summary>
        public static NormeVoBaseDraw[] AllDraws => new NormeVoBaseDraw[]
        {
            JokerDraw, Loto4x20Draw, RusLotoDraw,
            Bingo75Draw, Loto6x45Draw, MatchBallDraw, Loto5x36Draw,ZodiacDraw, RapidoDraw, Rapido2Draw, Loto12x24Draw,
            DuelDraw, Top3Draw, KenoDraw, HouseDraw, Loto6x36Draw, GoldenShoeDraw, Loto7x49Draw
        };

        public static NormeVoBaseDraw[] ActiveDraws => AllDraws.Where(x => x.IsActive).ToArray();

        public static NormeVoBaseDraw FirstNextDraw
        {
            get
            {
                // Three minutes are added to Moscow time so that a draw starting sooner is
                // skipped; at 12:00 a draw at 12:02 is passed over, while one at 12:05 can be
                // returned.
                var currentTime = TimeHelper.MoscowTime(DateTime.UtcNow).AddMinutes(3);
                foreach (var draw in ActiveDraws.OrderBy(x => x.DrawTime).ToArray())
                {
                    // A draw qualifies only if its SaleStop equals its DrawTime, it is not flagged
                    // NeedUpdate, and it is not too soon. Because the list is sorted by DrawTime,
                    // the first match is the earliest, and null means none qualified.
                    if (draw.SaleStop == draw.DrawTime && draw.DrawTime >= currentTime && !draw.NeedUpdate)
                        return draw;
                }
                return null;
            }
        }

        public static bool DrawsWasLoaded => FirstNextDraw != null;
    }
}
