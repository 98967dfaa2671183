/*
 * Code-behind for a ticket entry page with two number fields made of check boxes, a draw-count
 * stepper and a multiplier stepper, all drawing their limits and allowed values from
 * LotteryDraws.RapidoDraw. Every change to a box or stepper ends in GetSum, which recomputes the
 * ticket price from the combination counts and refreshes labels and button opacity. The checked
 * handler and both plus buttons first ask AllowClick whether the change keeps the ticket within
 * the field lengths and NormeVoLimit.MaxTicketSum. The page exposes the selection as a
 * '$'-separated pair of '#'-joined number lists, together with its price, draw count and
 * multiplier. Next, Back and sound requests go to the host through onControlButtonClick, and a
 * stored combination is parsed back into the boxes at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ui.advert.NormeVo.Helpers;
using ui.Shared.Structs;
using ui.Shared.PageInterfaces;
using GUIModel.Model;
using BellaTro.Static;
using BellaTro.Enums;
using ui.advert.NormeVo.Controls.Windows;

namespace ui.advert.NormeVo
{
    /// <summary>
    /// Логика взаимодействия для Rapido.xaml
    /// </summary>
    public partial class Rapido : ILotteryPage
    {
        /// <summary>
        /// Raised only through ControlButtonClick; the host reacts to Next, Back and PlaySound
        /// requests through this event.
        /// </summary>
        public event Action<NormeVoControlButton> onControlButtonClick;

        public LotterySound Sound { get; private set; }

        /// <summary>
        /// The sound is stored before the event is raised, so a handler of onControlButtonClick can
        /// read it from Sound.
        /// </summary>
        private void PlaySound(LotterySound sound)
        {
            Sound = sound;
            ControlButtonClick(NormeVoControlButton.PlaySound);
        }

        public InfoDialog InfoDlg { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public Rapido()
        {
            InitializeComponent();
            
            LoteryImageLoader.SetImage(GameImg, "logos//Rapido.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(LogoImg, "button//Logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(ExitImg, "button//Back.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(RandomImg, "button//Random.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(CleanImg, "button//Clean.png", Visibility.Visible, false);

            // Both indexes start at 0, the first entry of MultipleDraws and Multiplier, and the
            // texts show those entries unless a stored game replaces them.
            combinationCost = 0;
            multipleDrawIndex = multiplierIndex = 0;

            MultipleDrawTxt.Text = LotteryDraws.RapidoDraw.MultipleDraws[multipleDrawIndex].ToString();
            MultiplierTxt.Text = LotteryDraws.RapidoDraw.Multiplier[multiplierIndex].ToString();

            // Array order maps numbers to boxes: index n-1 holds number n when a selection is
            // restored, and RandomizeCombination checks boxes by zero-based index.
            checkBoxes1 = new CheckBox[]
                {
                    cb1_1, cb1_2, cb1_3, cb1_4, cb1_5, cb1_6, cb1_7, cb1_8, cb1_9, cb1_10,
                    cb1_11, cb1_12, cb1_13, cb1_14, cb1_15, cb1_16, cb1_17, cb1_18, cb1_19, cb1_20
                };

            checkBoxes2 = new CheckBox[]
                {
                    cb2_1, cb2_2, cb2_3, cb2_4
                };

            // Restores an earlier selection only when the current game code is 5211 and a
            // combination was stored. The format is the one GetCombination builds, e.g. "3#7#12$2"
            // checks cb1_3, cb1_7, cb1_12 and cb2_2.
            if ((int)LotteryCurrentGame.Game == 5211 && !string.IsNullOrEmpty(LotteryCurrentGame.Combination))
            {
                // comb[1] needs a '$' in the stored string; tokens that do not parse as integers
                // are skipped.
                string[] comb = LotteryCurrentGame.Combination.Split( new char[]{'$'} );
                string complist = comb[0],
                       complist2 = comb[1];
                int n;

                foreach (string c in complist.Split(new char[] { '#' }))
                    if (int.TryParse(c, out n))
                        checkBoxes1[n - 1].IsChecked = true;
                foreach (string c in complist2.Split(new char[] { '#' }))
                    if (int.TryParse(c, out n))
                        checkBoxes2[n - 1].IsChecked = true;

                // Finds the stored draw count among the allowed values; if none matches, the index
                // stays 0, and with repeated values the last match wins.
                for (int i = 0; i < LotteryDraws.RapidoDraw.MultipleDraws.Count(); i++)
                    if (LotteryDraws.RapidoDraw.MultipleDraws[i] == LotteryCurrentGame.DrawsCount)
                    {
                        multipleDrawIndex = i;
                        MultipleDrawTxt.Text = LotteryDraws.RapidoDraw.MultipleDraws[multipleDrawIndex].ToString();
                    }

                // Looks up the stored multiplier the same way and keeps index 0 when nothing
                // matches.
                for (int i = 0; i < LotteryDraws.RapidoDraw.Multiplier.Count(); i++)
                    if (LotteryDraws.RapidoDraw.Multiplier[i] == LotteryCurrentGame.Multiplier)
                    {
                        multiplierIndex = i;
                        MultipleDrawTxt.Text = LotteryDraws.RapidoDraw.Multiplier[multiplierIndex].ToString();
                    }
            }

            // Prices the initial or restored selection and sets every label and button state;
            // GetSum also rewrites both stepper texts from the current indexes.
            GetSum();
        }

        /// <summary>
        /// Комбинация с игровых полей
        /// </summary>
        public string Combination
        {
            // The draw count and multiplier outputs are discarded. Only the string is returned,
            // and it is empty if building it threw.
            get
            {
                int x, y;
                return GetCombination(out x, out y);
            }
        }
        
        /// <summary>
        /// Стоимость комбинации
        /// </summary>
        public decimal CombinationCost
        {
            // Holds the value last computed by GetSum, which is 0 while either field is below its
            // minimum length.
            get { return combinationCost; }
        }

        /// <summary>
        /// Номер тиража
        /// </summary>
        public long DrawNumber
        {
            get { return LotteryDraws.RapidoDraw.DrawNumber; }
        }

        /// <summary>
        /// Множитель
        /// </summary>
        public int Multiplier
        {
            // Resolved through multiplierIndex, so it follows the stepper buttons.
            get { return LotteryDraws.RapidoDraw.Multiplier[multiplierIndex]; }
        }

        /// <summary>
        /// Кратность
        /// </summary>
        public int DrawsCount
        {
            get { return LotteryDraws.RapidoDraw.MultipleDraws[multipleDrawIndex]; }
        }

        #region ILotteryPage

        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<ControlButton> OnControlButtonClick;
        public event Action<GUIElement> OnUIElementClick;

        #endregion

        /// <summary>
        /// The null check covers the case where no host has subscribed yet.
        /// </summary>
        private void ControlButtonClick(NormeVoControlButton cb)
        {
            if (onControlButtonClick != null)
                onControlButtonClick(cb);
        }

        /// <summary>
        /// Событие по клику на кнопку далее
        /// </summary>
        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Uses the same rule GetSum applies when enabling the button: the price must be
            // positive and not above MaxTicketSum. A non-empty combination and a positive draw
            // count and multiplier are also required.
            if (CombinationCost > 0 && CombinationCost <= NormeVoLimit.MaxTicketSum &&
                !string.IsNullOrEmpty(Combination) && DrawsCount > 0 && Multiplier > 0)
            {
                ControlButtonClick(NormeVoControlButton.Next);
            }
        }

        /// <summary>
        /// Событие по клику на кнопку назад
        /// </summary>
        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Back);
        }

        /// <summary>
        /// Очистка чеков и выбранного
        /// </summary>
        private void Clean(bool onlyFields = false)
        {
            // onlyFields true keeps the draw and multiplier indexes, which RandomizeCombination
            // relies on; false resets both to the first allowed values.
            if (!onlyFields)
            {
                multipleDrawIndex = 0;
                MultipleDrawTxt.Text = LotteryDraws.RapidoDraw.MultipleDraws[multipleDrawIndex].ToString();

                multiplierIndex = 0;
                MultiplierTxt.Text = LotteryDraws.RapidoDraw.Multiplier[multiplierIndex].ToString();
            }

            foreach (CheckBox cb in checkBoxes1)
                cb.IsChecked = false;

            foreach (CheckBox cb in checkBoxes2)
                cb.IsChecked = false;

            // Recalculating after unchecking hides the sum panel and returns the cost to 0.
            GetSum();
        }

        /// <summary>
        /// Получить комбинацию с игровых полей
        /// </summary>
        private string GetCombination(out int drawsCount, out int multiplier)
        {
            // Any exception, such as an index outside the draw or multiplier arrays, yields an
            // empty string and zero outputs.
            try
            {
                drawsCount = LotteryDraws.RapidoDraw.MultipleDraws[multipleDrawIndex];
                multiplier = LotteryDraws.RapidoDraw.Multiplier[multiplierIndex];

                string comb = string.Empty;

                int count = 0;

                // Numbers are taken from each box's Content in array order, so they are listed by
                // box position.
                foreach (var x in checkBoxes1)
                    if (x.IsChecked.GetValueOrDefault() && x.IsChecked.HasValue)
                    {
                        comb += "#" + x.Content.ToString();
                        count++;
                    }

                string comb2 = string.Empty;
                int count2 = 0;
                foreach (var cb in checkBoxes2)
                    if (cb.IsChecked.GetValueOrDefault() && cb.IsChecked.HasValue)
                    {
                        comb2 += "#" + cb.Content.ToString();
                        count2++;
                    }

                // Strips the '#' added before the first number of each field; with nothing checked
                // in either field the result is just "$".
                string c = comb.TrimStart(new char[] { '#' });
                return c + "$" + comb2.TrimStart(new char[] { '#' }); ;
            }
            catch (Exception)
            {
                drawsCount = multiplier = 0;
                return string.Empty;
            }
        }

        /// <summary>
        /// Получить стоимость комбинации
        /// </summary>
        private void GetSum()
        {
            // The header and jackpot labels are refreshed on every call, so a changed draw number
            // appears at the next selection change.
            DrawNumberTxt.Text = string.Format("Тираж\n№{0}", LotteryDraws.RapidoDraw.DrawNumber);

            // The jackpot is shown only when the array has exactly one element and that element is
            // positive.
            if (LotteryDraws.RapidoDraw.Jackpot.Length == 1 && LotteryDraws.RapidoDraw.Jackpot[0] > 0)
                JackpotTxt.Text = string.Format("Суперприз\n{0:N0} Р", LotteryDraws.RapidoDraw.Jackpot[0]);
            else JackpotTxt.Text = string.Empty;

            // Starts from the disabled look, with the sum and warning hidden and Next dimmed to
            // 0.6; only a valid price further down restores them.
            SumPnl.Visibility = WarningTxt.Visibility = Visibility.Hidden;
            NextBtn.Opacity = 0.6;

            // A stepper button is dimmed to 0.6 when its index sits at the first or last allowed
            // value.
            if (multipleDrawIndex == 0) MultipleDrawMinusBtn.Opacity = 0.6;
            else MultipleDrawMinusBtn.Opacity = 1;

            if (multipleDrawIndex == LotteryDraws.RapidoDraw.MultipleDraws.Length - 1) MultipleDrawPlusBtn.Opacity = 0.6;
            else MultipleDrawPlusBtn.Opacity = 1;

            if (multiplierIndex == 0) MultiplierMinusBtn.Opacity = 0.6;
            else MultiplierMinusBtn.Opacity = 1;

            if (multiplierIndex == LotteryDraws.RapidoDraw.Multiplier.Length - 1) MultiplierPlusBtn.Opacity = 0.6;
            else MultiplierPlusBtn.Opacity = 1;

            MultiplierTxt.Text = LotteryDraws.RapidoDraw.Multiplier[multiplierIndex].ToString();
            MultipleDrawTxt.Text = LotteryDraws.RapidoDraw.MultipleDraws[multipleDrawIndex].ToString();

            combinationCost = 0;
            int count = checkBoxes1.Where(x => x.IsChecked.GetValueOrDefault() && x.IsChecked.HasValue).Count(),
                count2 = checkBoxes2.Where(x => x.IsChecked.GetValueOrDefault() && x.IsChecked.HasValue).Count();

            // Below either minimum the price stays 0 and the sum panel stays hidden.
            if (count < LotteryDraws.RapidoDraw.MinCombinationLength1 || count2 < LotteryDraws.RapidoDraw.MinCombinationLength2)
                return;

            // c and c2 are binomial coefficients n!/((n-k)!·k!), the number of minimum-length
            // combinations a larger selection covers; e.g. with a minimum of 8 and 10 boxes
            // checked, c = 10!/(2!·8!) = 45.
            long c = LotteryMath.Factorial(count) / (LotteryMath.Factorial(count - LotteryDraws.RapidoDraw.MinCombinationLength1) * LotteryMath.Factorial(LotteryDraws.RapidoDraw.MinCombinationLength1)),
                 c2 = LotteryMath.Factorial(count2) / (LotteryMath.Factorial(count2 - LotteryDraws.RapidoDraw.MinCombinationLength2) * LotteryMath.Factorial(LotteryDraws.RapidoDraw.MinCombinationLength2));

            // Price = c·c2·draws·multiplier·MinPrice; e.g. c=45, c2=2, 3 draws, multiplier 2 and
            // MinPrice 100 give 54000.
            combinationCost = (c * c2 * LotteryDraws.RapidoDraw.MultipleDraws[multipleDrawIndex] *
                LotteryDraws.RapidoDraw.Multiplier[multiplierIndex]) * LotteryDraws.RapidoDraw.MinPrice;

            // A price above MaxTicketSum is kept in combinationCost but not shown, and Next stays
            // dimmed.
            if (combinationCost > 0 && combinationCost <= NormeVoLimit.MaxTicketSum)
            {
                SumTxt.Text = string.Format("{0:N0} Р", combinationCost);
                SumPnl.Visibility = Visibility.Visible;
                NextBtn.Opacity = 1;
            }
        }

        /// <summary>
        /// Есть ли возможность добавить в комбинацию ещё числа или изменить кратность
        /// </summary>
        private bool AllowClick(LotteryClickType clickType)
        {
            #region definition

            // Tests the state after the requested change. For Field the just-checked box is
            // already counted; for the plus buttons the index is advanced on local copies d and m,
            // so nothing changes when the click is refused.
            int count, count2, d, m;
            long c, c2;

            #endregion
            
            try
            {
                count = checkBoxes1.Where(x => x.IsChecked.GetValueOrDefault() && x.IsChecked.HasValue).Count();
                count2 = checkBoxes2.Where(x => x.IsChecked.GetValueOrDefault() && x.IsChecked.HasValue).Count();

                // Counts below the minimum are raised to it, so an incomplete selection is priced
                // as if it had the minimum length; e.g. 3 checked with a minimum of 8 counts as 8,
                // giving c=1.
                if (count < LotteryDraws.RapidoDraw.MinCombinationLength1)
                    count = LotteryDraws.RapidoDraw.MinCombinationLength1;

                if (count2 < LotteryDraws.RapidoDraw.MinCombinationLength2)
                    count2 = LotteryDraws.RapidoDraw.MinCombinationLength2;

                // Going past a field's maximum plays the Warning storyboard and refuses the click;
                // CBChecked then unchecks the box.
                if (count > LotteryDraws.RapidoDraw.MaxCombinationLength1 ||
                    count2 > LotteryDraws.RapidoDraw.MaxCombinationLength2)
                {
                    WarningTxt.Text = string.Format("Выбрано масимально допустимое{0}количество чисел", Environment.NewLine);
                    ((Storyboard)FindResource("Warning")).Begin(WarningTxt);
                    return false;
                }

                d = multipleDrawIndex;
                m = multiplierIndex;

                switch (clickType)
                {
                    case LotteryClickType.MultipleDraw:
                        d++;
                        break;
                    case LotteryClickType.Multiplier:
                        m++;
                        break;
                }

                // Refuses stepping past the last allowed draw count or multiplier.
                if (d >= LotteryDraws.RapidoDraw.MultipleDraws.Count() || m >= LotteryDraws.RapidoDraw.Multiplier.Count())
                    return false;

                c = LotteryMath.Factorial(count) / (LotteryMath.Factorial(count - LotteryDraws.RapidoDraw.MinCombinationLength1) *
                    LotteryMath.Factorial(LotteryDraws.RapidoDraw.MinCombinationLength1));
                c2 = LotteryMath.Factorial(count2) / (LotteryMath.Factorial(count2 - LotteryDraws.RapidoDraw.MinCombinationLength2) *
                    LotteryMath.Factorial(LotteryDraws.RapidoDraw.MinCombinationLength2));

                // The projected price uses the same formula as GetSum, with the advanced indexes;
                // if it would exceed MaxTicketSum, the change is refused with a warning.
                if ((c * c2 * LotteryDraws.RapidoDraw.MultipleDraws[d] * LotteryDraws.RapidoDraw.Multiplier[m]) *
                    LotteryDraws.RapidoDraw.MinPrice > NormeVoLimit.MaxTicketSum)
                {
                    WarningTxt.Text = string.Format("Сумма билета не может превышать {0:N0}р", NormeVoLimit.MaxTicketSum);
                    ((Storyboard)FindResource("Warning")).Begin(WarningTxt);
                    return false;
                }

                // Any accepted manual change marks the ticket as no longer automatic;
                // RandomizeCombination sets the flag back to true.
                LotteryCurrentGame.AutoBet = false;
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a missing Warning resource, refuses the click.
                return false;
            }
        }

        /// <summary>
        /// Очистка активных комбинаций
        /// </summary>
        private void Clean_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A full clean resets both steppers as well as the fields.
            Clean();
        }

        /// <summary>
        /// Метод для рандомизации билетов
        /// </summary>
        public void RandomizeCombination()
        {
            // Only the fields are cleared, so the chosen draw count and multiplier survive the
            // random pick.
            Clean(true);

            Random random = new Random();

            List<int> n1 = new List<int>();
            // Draws random indexes in [0, FieldSize1) until the minimum number of distinct ones is
            // reached. Repeats are skipped, so the loop ends only if the field size is at least
            // the minimum.
            while (n1.Count < LotteryDraws.RapidoDraw.MinCombinationLength1)
            {
                int n = random.Next(0, LotteryDraws.RapidoDraw.FieldSize1);

                if (!n1.Contains(n))
                {
                    n1.Add(n);
                    // n is a zero-based box index, so 0 checks the box for the first number.
                    checkBoxes1[n].IsChecked = true;
                }
            }

            // The same list is reused for the second field after clearing it.
            n1.Clear();
            while (n1.Count < LotteryDraws.RapidoDraw.MinCombinationLength2)
            {
                int n = random.Next(0, LotteryDraws.RapidoDraw.FieldSize2);

                if (!n1.Contains(n))
                {
                    n1.Add(n);
                    checkBoxes2[n].IsChecked = true;
                }
            }

            // Flags the ticket as automatic before it is priced.
            LotteryCurrentGame.AutoBet = true;
            GetSum();
        }

        /// <summary>
        /// Клик по кнопке рандомизации билетов
        /// </summary>
        private void Random_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RandomizeCombination();
        }

        /// <summary>
        /// Клик по числу в игровом поле
        /// </summary>
        private void CBChecked(object sender, RoutedEventArgs e)
        {
            // On refusal the box is unchecked again; GetSum runs in either case so the labels
            // match the final state.
            if (!AllowClick(LotteryClickType.Field))
            {
                ((CheckBox)sender).IsChecked = false;
            }

            GetSum();
        }

        /// <summary>
        /// Клик по числу в игровом поле
        /// </summary>
        private void CBUnChecked(object sender, RoutedEventArgs e)
        {
            // Unchecking can only lower the count and price, so no limit check is needed.
            GetSum();
        }

        /// <summary>
        /// Минус кратность
        /// </summary>
        private void MultipleDrawMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Decreasing only lowers the price, so only the lower bound is checked, not
            // AllowClick.
            if (multipleDrawIndex > 0)
            {
                multipleDrawIndex--;
                GetSum();
            }
        }

        /// <summary>
        /// Плюс кратность
        /// </summary>
        private void MultipleDrawPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // AllowClick checks the bound and the price at index+1 before the index moves.
            if (AllowClick(LotteryClickType.MultipleDraw))
            {
                multipleDrawIndex++;
                GetSum();
            }
        }

        /// <summary>
        /// Минус множитель
        /// </summary>
        private void MultiplierMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Decreasing the multiplier only lowers the price, so only the lower bound is checked.
            if (multiplierIndex > 0)
            {
                multiplierIndex--;
                GetSum();
            }
        }

        /// <summary>
        /// Плюс множитель
        /// </summary>
        private void MultiplierPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The bound and price at the next multiplier are checked before the index moves.
            if (AllowClick(LotteryClickType.Multiplier))
            {
                multiplierIndex++;
                GetSum();
            }
        }

        /// <summary>
        /// Стоимость комбинации
        /// </summary>
        decimal combinationCost;

        /// <summary>
        /// Номер кратности
        /// </summary>
        int multipleDrawIndex;

        /// <summary>
        /// Номер множиителя
        /// </summary>
        int multiplierIndex;

        /// <summary>
        /// Массив чекбоксов для первичного игрового поля
        /// </summary>
        CheckBox[] checkBoxes1;

        /// <summary>
        /// Массив чекбоксов для вторичного игрового поля
        /// </summary>
        CheckBox[] checkBoxes2;

        /// <summary>
        /// Событие по клику на кнопку помощь
        /// </summary>
        private void InfoBtn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The dialog is stored in InfoDlg and shown modally, so ShowDialog blocks until it
            // closes.
            InfoDlg = new InfoDialog("Правила игры",
                "Как купить билет. \r\n" +
                "Выберите 8 чисел в первом игровом поле и одно — во втором. Вы можете сделать это вручную или автоматически. Также вы можете отметить более одного числа во втором поле. Это будет развернутая ставка.\r\n" +
                "\r\n" +
                "Какие опции использовать. \r\n" +
                "«Множитель» увеличивает ваш выигрыш (максимум — в 100 раз). Также вы можете выбрать, в скольких розыгрышах участвует билет (максимум — 100 тиражей).\r\n" +
                "\r\n" +
                "Что можно выиграть. \r\n" +
                "Угадав 8 + 1 число, вы получите накопленный суперприз. Кроме того, в лотерее предусмотрены еще 8 категорий выигрыша.\r\n" +
                "\r\n" +
                "Зачем участвовать. \r\n" +
                "Это лотерея с повышенным призовым фондом, в который идут 67% с каждого купленного билета.");
            InfoDlg.ShowDialog();
        }
    }
}
