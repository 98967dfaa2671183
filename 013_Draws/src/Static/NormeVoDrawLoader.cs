using System;
using System.Linq;
using BellaTro.Draws;
using BellaTro.Enums;
using BellaTro.Helpers;
using BellaTro.RequestResponse;

namespace BellaTro.Static
{
    /// <summary>
    /// Загрузка тиражей: по ответу шлюза на запрос GetDraw строит тираж игры и ставит его в LotteryDraws
    /// </summary>
    public static class NormeVoDrawLoader
    {
        /// <summary>
        /// false - ответ с ошибкой или не разобран; прежний тираж игры остается
        /// </summary>
        public static bool Load(NormeVoGame game, string answer)
        {
            try
            {
                using (var parser = new NormeVoResponseParser(answer))
                {
                    if (parser.GetInteger("RESULT") != 0)
                    {
                        return false;
                    }

                    long number = long.Parse(parser.GetString("DRAW_NUMBER"));
                    DateTime drawTime = parser.GetDateTime("DRAW_TIME");
                    DateTime saleStop = parser.GetDateTime("SALE_STOP");
                    decimal minPrice = parser.GetDecimal("MIN_PRICE");
                    decimal[] jackpot = parser.GetDecimals("JACKPOT");

                    switch (game)
                    {
                        case NormeVoGame.Joker:
                            LotteryDraws.JokerDraw = Loto(new DrawJoker(number, drawTime, saleStop, minPrice, jackpot), parser);
                            break;
                        case NormeVoGame.Loto4x20:
                            LotteryDraws.Loto4x20Draw = Loto(new DrawLoto4x20(number, drawTime, saleStop, minPrice, jackpot), parser);
                            LotteryDraws.Loto4x20Draw.SetDraws(answer);
                            break;
                        case NormeVoGame.Loto6x45:
                            LotteryDraws.Loto6x45Draw = Loto(new DrawLoto6x45(number, drawTime, saleStop, minPrice, jackpot), parser);
                            LotteryDraws.Loto6x45Draw.SetDraws(answer);
                            break;
                        case NormeVoGame.MatchBall:
                            LotteryDraws.MatchBallDraw = Loto(new DrawMatchBall(number, drawTime, saleStop, minPrice, jackpot), parser);
                            LotteryDraws.MatchBallDraw.SetDraws(answer);
                            break;
                        case NormeVoGame.Loto5x36:
                            LotteryDraws.Loto5x36Draw = Loto(new DrawLoto5x36(number, drawTime, saleStop, minPrice, jackpot), parser);
                            LotteryDraws.Loto5x36Draw.SetDraws(answer);
                            break;
                        case NormeVoGame.Zodiac:
                            LotteryDraws.ZodiacDraw = Loto(new DrawZodiac(number, drawTime, saleStop, minPrice, jackpot), parser);
                            LotteryDraws.ZodiacDraw.SetDraws(answer);
                            break;
                        case NormeVoGame.Loto7x49:
                            LotteryDraws.Loto7x49Draw = Loto(new DrawLoto7x49(number, drawTime, saleStop, minPrice, jackpot), parser);
                            LotteryDraws.Loto7x49Draw.SetDraws(answer);
                            break;
                        case NormeVoGame.Rapido:
                            LotteryDraws.RapidoDraw = Loto(new DrawRapido(number, drawTime, saleStop, minPrice, jackpot), parser);
                            break;
                        case NormeVoGame.Rapido2:
                            LotteryDraws.Rapido2Draw = Loto(new DrawRapido2(number, drawTime, saleStop, minPrice, jackpot), parser);
                            break;
                        case NormeVoGame.Loto12x24:
                            LotteryDraws.Loto12x24Draw = Loto(new DrawLoto12x24(number, drawTime, saleStop, minPrice, jackpot), parser);
                            break;
                        case NormeVoGame.Duel:
                            LotteryDraws.DuelDraw = Loto(new DrawDuel(number, drawTime, saleStop, minPrice, jackpot), parser);
                            break;
                        case NormeVoGame.Top3:
                            LotteryDraws.Top3Draw = Loto(new DrawTop3(number, drawTime, saleStop, minPrice, jackpot), parser);
                            break;
                        case NormeVoGame.Keno:
                            LotteryDraws.KenoDraw = Loto(new DrawKeno(number, drawTime, saleStop, minPrice, jackpot), parser);
                            break;
                        case NormeVoGame.RusLoto:
                            LotteryDraws.RusLotoDraw = new DrawRusLoto(number, drawTime, saleStop, minPrice, jackpot);
                            LotteryDraws.RusLotoDraw.SetDraws(answer);
                            GameHelper.RusLotoSpecialDrawNumber = string.IsNullOrEmpty(parser.GetString("SPECIAL_DRAW")) ? 0 : long.Parse(parser.GetString("SPECIAL_DRAW"));
                            break;
                        case NormeVoGame.Bingo75:
                            LotteryDraws.Bingo75Draw = new DrawBingo75(number, drawTime, saleStop, minPrice, jackpot);
                            LotteryDraws.Bingo75Draw.SetDraws(answer);
                            break;
                        case NormeVoGame.House:
                            LotteryDraws.HouseDraw = new DrawHouse(number, drawTime, saleStop, minPrice, jackpot);
                            LotteryDraws.HouseDraw.SetDraws(answer);
                            break;
                        case NormeVoGame.Loto6x36:
                            LotteryDraws.Loto6x36Draw = new DrawLoto6x36(number, drawTime, saleStop, minPrice, jackpot);
                            LotteryDraws.Loto6x36Draw.SetDraws(answer);
                            break;
                        case NormeVoGame.GoldenShoe:
                            LotteryDraws.GoldenShoeDraw = new DrawGoldenShoe(number, drawTime, saleStop, minPrice, jackpot);
                            LotteryDraws.GoldenShoeDraw.SetDraws(answer);
                            break;
                        default:
                            return false;
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Допустимые число тиражей подряд и множители ставки
        /// </summary>
        private static T Loto<T>(T draw, NormeVoResponseParser parser) where T : LotoDraw
        {
            var multipleDraws = parser.GetDecimals("MULTIPLE_DRAWS");
            if (multipleDraws.Length > 0)
            {
                draw.MultipleDraws = multipleDraws.Select(x => (int)x).ToArray();
            }
            var multipliers = parser.GetDecimals("MULTIPLIERS");
            if (multipliers.Length > 0)
            {
                draw.Multiplier = multipliers.Select(x => (int)x).ToArray();
            }
            return draw;
        }
    }
}
