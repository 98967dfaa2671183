/*
 * Builds one lottery tile from a draw object and raises OnLotteryClick with that draw's game when
 * the tile is clicked. The constructor picks a background colour for each game, with black or
 * white text to match. It then fills the tile in one of three states. An inactive draw shows a
 * gray, unavailable tile. A draw awaiting update shows a loading caption. A current draw shows the
 * draw number, time until the draw, jackpot amounts and minimum ticket price. Only the current
 * state stores the game in the rectangle's Tag, and that Tag is what makes the tile respond to
 * clicks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BellaTro.Draws;
using BellaTro.Enums;
using BellaTro.Helpers;
using ui.advert.NormeVo.Helpers;

namespace ui.advert.NormeVo.Controls
{
    public partial class Lottery
    {
        public event Action<NormeVoGame> OnLotteryClick;

        public Lottery(NormeVoBaseDraw draw)
        {
            InitializeComponent();

            // Text and background both start white. Games with a light colour switch the text to
            // black, and an unlisted game keeps a white background.
            var insc = Colors.White;
            var gridbg = Colors.White;

            switch (draw.Game)
            {
                case NormeVoGame.Duel:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF7CDFFB");
                    insc = Colors.Black;
                    break;
                case NormeVoGame.Rapido2:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FFFD913A");
                    insc = Colors.Black;
                    break;
                case NormeVoGame.GoldenShoe:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FFFFDA25");
                    insc = Colors.Black;
                    break;
                case NormeVoGame.Bingo75:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FFA263FC");
                    insc = Colors.Black;
                    break;
                case NormeVoGame.Zodiac:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FFD483E1");
                    break;
                case NormeVoGame.Keno:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF036977");
                    break;
                case NormeVoGame.Loto4x20:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF6F2ED0");
                    break;
                case NormeVoGame.Loto6x45:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF01BCA8");
                    break;
                case NormeVoGame.Loto7x49:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF00694A");
                    break;
                case NormeVoGame.Joker:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF1D7DFF");
                    break;

                case NormeVoGame.House:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF6BB557");
                    insc = Colors.Black;
                    break;
                case NormeVoGame.Rapido:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF034EA2");
                    break;
                case NormeVoGame.RusLoto:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FFF3B94F");
                    insc = Colors.Black;
                    break;
                case NormeVoGame.Loto12x24:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF4329B1");
                    break;
                case NormeVoGame.Loto6x36:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF92CE40");
                    insc = Colors.Black;
                    break;
                case NormeVoGame.Top3:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF915E38");
                    break;
                case NormeVoGame.Loto5x36:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF459FDE");
                    break;
                case NormeVoGame.MatchBall:
                    gridbg = (Color)ColorConverter.ConvertFromString("#FF3D8731");
                    break;

                default:
                    gridbg = Colors.White;
                    break;

            }

            // All five text fields are cleared first, so each state below sets only what it shows;
            // they share one text brush.
            DrawTxt.Text = PriceTxt.Text = CaptionTxt.Text = JackpotTxt.Text = TimeTxt.Text = string.Empty;
            DrawTxt.Foreground = PriceTxt.Foreground = CaptionTxt.Foreground = JackpotTxt.Foreground = TimeTxt.Foreground = new SolidColorBrush(insc);

            if (draw.IsActive)
            {
                Brdr.Background = new SolidColorBrush(gridbg);
                LoteryImageLoader.SetImage(LotteryImg, "ticket//" + draw.Image, Visibility.Visible, false);
                if (draw.NeedUpdate)
                {
                    CaptionTxt.Text = "Загружаем";
                    CaptionTxt.Opacity = 1;
                    JackpotTxt.Text = "ТИРАЖ";
                }
                else
                {
                    DrawTxt.Text = "Тираж № " + draw.DrawNumber.ToString();

                    // Time left is the draw time minus the current UTC time converted by
                    // TimeHelper.MoscowTime, so DrawTime is compared in that converted clock.
                    var left = draw.DrawTime - TimeHelper.MoscowTime(DateTime.UtcNow);
                    // This is the default for any case not matched below, including three minutes
                    // or less and a draw time already passed.
                    TimeTxt.Text = "cовсем скоро";
                    // Between 3 and 60 minutes only whole minutes show, so 45 min 30 s left gives
                    // "через 45мин.".
                    if (left.TotalMinutes < 60 &&
                        left.TotalMinutes > 3)
                        TimeTxt.Text = string.Format("через {0}мин.", left.Minutes);

                    if (left.TotalMinutes >= 60 &&
                        left.TotalHours < 24)
                    {
                        // From one hour to under a day, hours and minutes show, with zero minutes
                        // dropped. So 2 h 0 min gives "через 2ч.", and 2 h 15 min gives "через 2ч.
                        // 15мин.".
                        if (left.Minutes == 0)
                            TimeTxt.Text = string.Format("через {0}ч.", left.Hours);
                        else
                            TimeTxt.Text = string.Format("через {0}ч. {1}мин.", left.Hours, left.Minutes);
                    }
                    // Draws a day or more ahead, and every RusLoto draw at any distance, show the
                    // day and the month name in the current culture. A leading zero of the day is
                    // trimmed, so day 05 shows as 5.
                    if (left.TotalHours >= 24 || draw.Game == NormeVoGame.RusLoto)
                        TimeTxt.Text = string.Format("{0:dd MMMM}", draw.DrawTime).TrimStart('0');

                    // A single zero amount shows a many-prizes caption instead of a sum.
                    if (draw.Jackpot.Length == 1 &&
                        draw.Jackpot[0] == 0)
                    {
                        CaptionTxt.Text = "Множество";
                        CaptionTxt.Opacity = 1;
                        JackpotTxt.Text = "ПРИЗОВ";
                    }
                    else
                    {
                        CaptionTxt.Text = "Суперприз";
                        if (draw.Jackpot.Length > 1)
                            CaptionTxt.Text = "Суперпризы";
       
                        // Each amount gets group separators and a currency sign, one per line.
                        // Each line break also shrinks the font to 80%, truncated, unless the
                        // result would be below 12. For example, size 30 with three amounts
                        // becomes 24, then 19.
                        for (var n = 0; n < draw.Jackpot.Length; n++)
                        {
                            JackpotTxt.Text += string.Format("{0:N0} Р", draw.Jackpot[n]);
                            if (n < draw.Jackpot.Length - 1)
                            {
                                var newFontSize = (int)(JackpotTxt.FontSize * 0.8);
                                if (newFontSize >= 12) JackpotTxt.FontSize = newFontSize;
                               
                                JackpotTxt.Text += Environment.NewLine;
                            }
                        }
                    }

                    PriceTxt.Text =  string.Format("Билет от {0:N0} P", draw.MinPrice);
                    // Tag is set only here, so loading and unavailable tiles keep a null Tag, and
                    // Lottery_MouseDown ignores them.
                    LotteryRect.Tag = draw.Game;
                }
            }
            else
            {
                Brdr.Background = Brushes.Gray;
                LoteryImageLoader.SetImage(LotteryImg, "ticket//" + draw.Image, Visibility.Visible, true);
                CaptionTxt.Text = "Временно";
                CaptionTxt.Opacity = 1;
                JackpotTxt.Text = "НЕДОСТУПНО";
            }
        }

        /// <summary>
        /// Fires only when the sender is a Rectangle that carries a game in its Tag and the event
        /// has at least one subscriber.
        /// </summary>
        private void Lottery_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var rect = sender as System.Windows.Shapes.Rectangle;
            if (rect != null  && rect.Tag != null && OnLotteryClick != null)
                OnLotteryClick((NormeVoGame) rect.Tag);
        }

    }
}
