/*
 * Drives the Duel ticket page: two grids of 26 check boxes, a draw-count selector and a multiplier
 * selector, with the ticket price recomputed after changes. Checking a box or pressing a plus
 * button first goes through AllowClick, which checks field limits and prices the projected ticket
 * against NormeVoLimit.MaxTicketSum. Every accepted change then ends in GetSum, which repaints the
 * labels, button opacities and cost. Both selectors are indices into the LotteryDraws.DuelDraw
 * arrays, and a ticket saved in LotteryCurrentGame is restored into the boxes in the constructor.
 * Back, Next and sound requests reach the host through onControlButtonClick.
 */
using ui.advert.NormeVo.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ui.Shared.Structs;
using GUIModel.Model;
using System.Windows.Controls;
using BellaTro.Static;
using BellaTro.Enums;
using ui.advert.NormeVo.Controls.Windows;

namespace ui.advert.NormeVo
{
    /// <summary>
    /// Логика взаимодействия для Duel.xaml
    /// </summary>
    public partial class Duel : Page, ui.Shared.PageInterfaces.ILotteryPage
    {
        #region События

        /// <summary>
        /// Событие - произошел клик по элементу NavigationBar
        /// </summary>
        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        /// <summary>
        /// Событие - кликнута кнопка
        /// </summary>
        public event Action<ControlButton> OnControlButtonClick;
        /// <summary>
        /// Событие - кликнут UI-элемент
        /// </summary>
        public event Action<GUIElement> OnUIElementClick;

        /// <summary>
        /// Raised by ControlButtonClick for Back, Next and PlaySound; the subscriber then reads the
        /// page's properties for the chosen values.
        /// </summary>
        public event Action<NormeVoControlButton> onControlButtonClick;

        /// <summary>
        /// With no subscriber attached, the null check makes the call a no-op.
        /// </summary>
        void ControlButtonClick(NormeVoControlButton cb){
            if (onControlButtonClick != null)
                onControlButtonClick(cb);
        }

        #endregion

        /// <summary>
        /// Звуковое сопровождение
        /// </summary>
        public LotterySound Sound { get; private set; }

        /// <summary>
        /// Stores the sound before raising the event, so a handler of PlaySound can read it back
        /// through the Sound property.
        /// </summary>
        private void PlaySound(LotterySound sound)
        {
            Sound = sound;
            ControlButtonClick(NormeVoControlButton.PlaySound);
        }

        public InfoDialog InfoDlg { get; set; }

        /// <summary>
        /// Index i holds the box for number i + 1 in the first field; the restore code and
        /// RandomizeCombination both rely on this order.
        /// </summary>
        private CheckBox[] checkBoxes1;
        private CheckBox[] checkBoxes2;
        /// <summary>
        /// Current positions in DuelDraw.MultipleDraws and DuelDraw.Multiplier; the displayed
        /// values are always read through these indices.
        /// </summary>
        private int multipleDrawIndex;
        private int multiplierIndex;

        #region Конструктор

        public Duel()
        {
            InitializeComponent();
            LoteryImageLoader.SetImage(GameImg, "logos//Duel.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(LogoImg, "button//Logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(ExitImg, "button//Back.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(RandomImg, "button//Random.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(CleanImg, "button//Clean.png", Visibility.Visible, false);

            #region Инициализация
            //стоимость комбинации
            combinationCost = 0;
            // Index 0 is the default for both selectors, so each DuelDraw array must hold at least
            // one value.
            multipleDrawIndex = multiplierIndex = 0;
            MultipleDrawTxt.Text = LotteryDraws.DuelDraw.MultipleDraws[multipleDrawIndex].ToString();
            MultiplierTxt.Text = LotteryDraws.DuelDraw.Multiplier[multiplierIndex].ToString();

            // The order of the listed boxes sets the number-to-index mapping: number n is at index
            // n - 1.
            checkBoxes1 = new CheckBox[]{cb1_1,cb1_2,cb1_3,cb1_4,cb1_5,cb1_6,cb1_7,cb1_8,cb1_9,cb1_10,cb1_11,cb1_12,cb1_13,cb1_14,cb1_15,cb1_16,cb1_17
                ,cb1_18,cb1_19,cb1_20,cb1_21,cb1_22,cb1_23,cb1_24,cb1_25,cb1_26};
            checkBoxes2 = new CheckBox[]{cb2_1,cb2_2,cb2_3,cb2_4,cb2_5,cb2_6,cb2_7,cb2_8,cb2_9,cb2_10,cb2_11,cb2_12,cb2_13,cb2_14,cb2_15,cb2_16,cb2_17
                ,cb2_18,cb2_19,cb2_20,cb2_21,cb2_22,cb2_23,cb2_24,cb2_25,cb2_26};


            // Restores a previously built ticket only when the current game is Duel and a
            // combination was saved.
            if (BellaTro.Static.LotteryCurrentGame.Game == BellaTro.Enums.NormeVoGame.Duel && !string.IsNullOrEmpty(LotteryCurrentGame.Combination))
            {
                // Expects the same "field1$field2" form that GetCombination produces, because
                // comb[1] is read without a length check.
                string[] comb = LotteryCurrentGame.Combination.Split('$');
                string tagCombination1 = comb[0];
                foreach (string field in tagCombination1.Split('#'))
                {
                    int templField;
                    // TryParse skips empty pieces, so an empty field such as the first part of
                    // "$3#7" checks no box in that field.
                    if (int.TryParse(field, out templField)) checkBoxes1[templField - 1].IsChecked = true;
                }

                string tagCombination2 = comb[1];
                foreach (string field in tagCombination2.Split('#'))
                {
                    int templField2;
                    if (int.TryParse(field, out templField2)) checkBoxes2[templField2 - 1].IsChecked = true;
                }

                // If several entries match, the last one wins. If none match, the index stays 0.
                for (int i = 0; i < LotteryDraws.DuelDraw.MultipleDraws.Count(); i++)
                {
                    if (LotteryDraws.DuelDraw.MultipleDraws[i] == LotteryCurrentGame.DrawsCount)
                    {
                        multipleDrawIndex = i;
                        MultipleDrawTxt.Text = LotteryDraws.DuelDraw.MultipleDraws[multipleDrawIndex].ToString();
                    }
                }

                // Looks up the saved multiplier in the same way as the draw count.
                for (int i = 0; i < LotteryDraws.DuelDraw.Multiplier.Count(); i++)
                {
                    if (LotteryDraws.DuelDraw.Multiplier[i] == LotteryCurrentGame.Multiplier)
                    {
                        multiplierIndex = i;
                        MultipleDrawTxt.Text = LotteryDraws.DuelDraw.Multiplier[multiplierIndex].ToString();
                    }
                }
            }


            // Recomputes the cost and rewrites both selector texts and the button states from the
            // restored indices and boxes.
            GetSum();
            #endregion
        }
        #endregion

        #region Данные

        /// <summary>
        /// Игровая комбинация
        /// </summary>
        public string Combination
        {
            // Builds the string fresh on each read and discards the draw count and multiplier
            // outputs.
            get
            {
                int tempDrawsCount, tempMultiplier;
                return GetCombination(out tempDrawsCount, out tempMultiplier);
            }
        }

        /// <summary>
        /// Параметры игровой комбинации
        /// </summary>
        private decimal combinationCost;
        /// <summary>
        /// Параметры игровой комбинации
        /// </summary>
        public decimal CombinationCost
        {
            // Holds the value left by the last GetSum; it is 0 whenever either field has fewer
            // than its minimum count of numbers.
            get { return combinationCost; }
        }

        /// <summary>
        /// Номер розыгрыша
        /// </summary>
        public long DrawNumber
        {
            get
            {
                return LotteryDraws.DuelDraw.DrawNumber;
            }
        }

        public int Multiplier
        {
            get
            {
                // Reads the array at the current index, so the value changes as the plus and minus
                // buttons move multiplierIndex.
                return LotteryDraws.DuelDraw.Multiplier[multiplierIndex];
            }
        }

        public int DrawsCount
        {
            get
            {
                // Draw count at the current index of DuelDraw.MultipleDraws.
                return LotteryDraws.DuelDraw.MultipleDraws[multipleDrawIndex];
            }
        }

        #endregion

        #region Клик основных кнопок

        /// <summary>
        /// Нажатие кнопки "Далее - приобрести"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Rechecks the same limits GetSum uses before raising Next. An empty selection yields
            // the combination "$", not an empty string, so the cost test is what stops it.
            if (CombinationCost > 0 && CombinationCost <= NormeVoLimit.MaxTicketSum && !string.IsNullOrEmpty(Combination) && DrawsCount > 0 && Multiplier > 0)
            {
                ControlButtonClick(NormeVoControlButton.Next);
            }
        }
        /// <summary>
        /// Нажатие кнопки "Назад - возвращает на основную страницу выбора вида лотереи"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only raises Back; leaving the page is left to the subscriber.
            ControlButtonClick(NormeVoControlButton.Back);
        }
        /// <summary>
        /// Метод очиски формы
        /// </summary>
        private void Clean(bool onlyFields = false)
        {
            // With onlyFields set, the draw count and multiplier are kept; RandomizeCombination
            // uses this so a random ticket keeps the chosen options.
            if (!onlyFields)
            {
                multipleDrawIndex = 0;
                MultipleDrawTxt.Text = LotteryDraws.DuelDraw.MultipleDraws[multipleDrawIndex].ToString();
                multiplierIndex = 0;
                MultiplierTxt.Text = LotteryDraws.DuelDraw.Multiplier[multiplierIndex].ToString();
            }

            // Each uncheck fires CBUnChecked, which calls GetSum, so the sum is recalculated once
            // per box and again at the end.
            foreach (CheckBox cb in checkBoxes1)
                cb.IsChecked = false;

            foreach (CheckBox cb in checkBoxes2)
                cb.IsChecked = false;

            GetSum();
        }
        /// <summary>
        /// Получить комбинацию
        /// </summary>
        /// <returns></returns>
        private string GetCombination(out int drawsCount, out int multiplier)
        {
            // Any failure, such as an index outside the DuelDraw arrays or a box with null
            // Content, yields an empty string and zero outputs.
            try
            {
                drawsCount = LotteryDraws.DuelDraw.MultipleDraws[multipleDrawIndex];
                multiplier = LotteryDraws.DuelDraw.Multiplier[multiplierIndex];

                string retValue1 = string.Empty;
                int Count1 = 0;
                foreach (CheckBox cb in checkBoxes1)
                {
                    if (cb.IsChecked == true)
                    {
                        // Uses the box's Content text, not its index. The restore path in the
                        // constructor assumes this text is the box's 1-based position.
                        retValue1 += "#" + cb.Content.ToString();
                        Count1++;
                    }
                }

                string retValue2 = string.Empty;
                int Count2 = 0;
                foreach (CheckBox cb in checkBoxes2)
                {
                    if (cb.IsChecked == true)
                    {
                        retValue2 += "#" + cb.Content.ToString();
                        Count2++;
                    }
                }

                // For example, boxes 3 and 7 in the first field and 1 and 26 in the second give
                // "3#7$1#26". The '$' is always present, even if both fields are empty.
                return retValue1.TrimStart('#') + ("$" + retValue2.TrimStart('#'));
            }
            catch
            {
                drawsCount = multiplier = 0;
                return string.Empty;
            }
        }
        /// <summary>
        /// Получить сумму ставки
        /// </summary>
        private void GetSum()
        {
            DrawNumberTxt.Text = string.Format("Тираж\n№{0}", LotteryDraws.DuelDraw.DrawNumber);

            // Shows the jackpot only when DuelDraw.Jackpot holds exactly one positive value;
            // otherwise the label is blanked.
            if (LotteryDraws.DuelDraw.Jackpot.Length == 1 && LotteryDraws.DuelDraw.Jackpot[0] > 0)
            {
                JackpotTxt.Text = string.Format("Суперприз\n{0:N0} Р", LotteryDraws.DuelDraw.Jackpot[0]);
            }
            else
            {
                JackpotTxt.Text = string.Empty;
            }

            // Starts from the disabled look (hidden sum and warning, dimmed Next). Only a complete
            // ticket within the limit re-enables them below.
            WarningTxt.Visibility = SumPnl.Visibility = Visibility.Hidden;
            NextBtn.Opacity = 0.6;

            #region Кнопки умножения и прочноти

            // An opacity of 0.6 marks a selector that is already at its first or last array entry.
            // The click handlers enforce the same bounds.
            if (multipleDrawIndex == 0)
                MultipleDrawMinusBtn.Opacity = 0.6;
            else
                MultipleDrawMinusBtn.Opacity = 1;

            if (multipleDrawIndex == LotteryDraws.DuelDraw.MultipleDraws.Length - 1)
                MultipleDrawPlusBtn.Opacity = 0.6;
            else
                MultipleDrawPlusBtn.Opacity = 1;

            if (multiplierIndex == 0)
                MultiplierMinusBtn.Opacity = 0.6;
            else
                MultiplierMinusBtn.Opacity = 1;

            if (multiplierIndex == LotteryDraws.DuelDraw.Multiplier.Length - 1)
                MultiplierPlusBtn.Opacity = 0.6;
            else
                MultiplierPlusBtn.Opacity = 1;
            #endregion

            MultiplierTxt.Text = LotteryDraws.DuelDraw.Multiplier[multiplierIndex].ToString();
            MultipleDrawTxt.Text = LotteryDraws.DuelDraw.MultipleDraws[multipleDrawIndex].ToString();

            combinationCost = 0;
            int Count1 = checkBoxes1.Where(x => x.IsChecked == true).Count();
            int Count2 = checkBoxes2.Where(x => x.IsChecked == true).Count();
            // If either field is below its minimum count, the method returns with cost 0, so the
            // sum stays hidden and Next stays dimmed.
            if (Count1 < LotteryDraws.DuelDraw.MinCombinationLength1 || Count2 < LotteryDraws.DuelDraw.MinCombinationLength2) return;

            // Counts the lines in a system bet as C(n, k) = n! / ((n - k)! k!), with k the field's
            // minimum length. For example, with k = 2 and four boxes checked, 24 / (2 × 2) = 6.
            // The BigFactorial result is converted to long through its string form.
            long CombCount1 = long.Parse((LotteryMath.BigFactorial(Count1) / (LotteryMath.BigFactorial(Count1 - LotteryDraws.DuelDraw.MinCombinationLength1) * LotteryMath.BigFactorial(LotteryDraws.DuelDraw.MinCombinationLength1))).ToString());
            long CombCount2 = long.Parse((LotteryMath.BigFactorial(Count2) / (LotteryMath.BigFactorial(Count2 - LotteryDraws.DuelDraw.MinCombinationLength2) * LotteryMath.BigFactorial(LotteryDraws.DuelDraw.MinCombinationLength2))).ToString());
            // Price is lines1 × lines2 × draws × multiplier × MinPrice. For example, 6 and 3 lines
            // with 1 draw and multiplier 1 cost 18 × MinPrice.
            combinationCost = (CombCount1 * CombCount2 * LotteryDraws.DuelDraw.MultipleDraws[multipleDrawIndex] * LotteryDraws.DuelDraw.Multiplier[multiplierIndex]) * LotteryDraws.DuelDraw.MinPrice;
            // A cost above MaxTicketSum leaves the sum hidden and Next dimmed, but combinationCost
            // still holds that value.
            if (combinationCost > 0 && combinationCost <= NormeVoLimit.MaxTicketSum)
            {
                SumTxt.Text = string.Format("{0:N0} Р", combinationCost);
                SumPnl.Visibility = Visibility.Visible;
                NextBtn.Opacity = 1;
            }
        }
        /// <summary>
        /// Проверить - нужно ли выполнить дальнейшие расчеты
        /// </summary>
        /// <param name="clickType"></param>
        /// <returns></returns>
        private bool AllowClick(LotteryClickType clickType)
        {
            try
            {
                int Count1 = checkBoxes1.Where(x => x.IsChecked == true).Count();
                int Count2 = checkBoxes2.Where(x => x.IsChecked == true).Count();
                // Raising an incomplete count to the minimum keeps n - k non-negative for the
                // factorial. It also prices a plus press on a partly filled ticket as a minimal
                // one.
                if (Count1 < LotteryDraws.DuelDraw.MinCombinationLength1) Count1 = LotteryDraws.DuelDraw.MinCombinationLength1;
                if (Count2 < LotteryDraws.DuelDraw.MinCombinationLength2) Count2 = LotteryDraws.DuelDraw.MinCombinationLength2;
                // For a field click, the Checked event has already set the new box, so the count
                // includes it. The limit is exceeded when the new box pushes the count past the
                // maximum.
                if (Count1 > LotteryDraws.DuelDraw.MaxCombinationLength1 || Count2 > LotteryDraws.DuelDraw.MaxCombinationLength2)
                {
                    WarningTxt.Text = "Выбрано масимально допустимое" + Environment.NewLine + "количество чисел";
                    (FindResource("Warning") as Storyboard).Begin(WarningTxt);
                    return false;
                }

                // Works on copies, so the projected state can be priced without touching the real
                // indices.
                int tempDrawIndex = multipleDrawIndex;
                int tempMultiplierIndex = multiplierIndex;

                switch (clickType)
                {
                    // Only the pressed selector is advanced. A field click keeps both indices and
                    // prices the current selection.
                    case LotteryClickType.MultipleDraw: tempDrawIndex++; break;
                    case LotteryClickType.Multiplier: tempMultiplierIndex++; break;
                }

                // Running past the end of either array refuses the click without showing a
                // warning.
                if (tempDrawIndex >= LotteryDraws.DuelDraw.MultipleDraws.Count() || tempMultiplierIndex >= LotteryDraws.DuelDraw.Multiplier.Count())
                {
                    return false;
                }

                long CombCount1 = long.Parse((LotteryMath.BigFactorial(Count1) / (LotteryMath.BigFactorial(Count1 - LotteryDraws.DuelDraw.MinCombinationLength1) * LotteryMath.BigFactorial(LotteryDraws.DuelDraw.MinCombinationLength1))).ToString());
                long CombCount2 = long.Parse((LotteryMath.BigFactorial(Count2) / (LotteryMath.BigFactorial(Count2 - LotteryDraws.DuelDraw.MinCombinationLength2) * LotteryMath.BigFactorial(LotteryDraws.DuelDraw.MinCombinationLength2))).ToString());
                // Same price formula as GetSum, but using the projected indices and clamped
                // counts.
                if ((CombCount1 * CombCount2 * LotteryDraws.DuelDraw.MultipleDraws[tempDrawIndex] * LotteryDraws.DuelDraw.Multiplier[tempMultiplierIndex]) * LotteryDraws.DuelDraw.MinPrice > NormeVoLimit.MaxTicketSum)
                {
                    WarningTxt.Text = "Сумма билета" + Environment.NewLine + "не может превышать" + string.Format("{0:N0}р", NormeVoLimit.MaxTicketSum);
                    (FindResource("Warning") as Storyboard).Begin(WarningTxt);
                    return false;
                }
                else
                {
                    LotteryCurrentGame.AutoBet = false;
                    return true;
                }
            }
            catch (Exception)
            {
                // Any exception, such as a failed factorial conversion, refuses the click.
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Нажатие кнопки очистки формы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Clean_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Clean();
        }
        /// <summary>
        /// Сгенерировать комбинацию
        /// </summary>
        public void RandomizeCombination()
        {
            // Clears only the number fields, so the draw count and multiplier survive the random
            // fill.
            Clean(true);
            Random rand = new Random();
            List<int> nums = new List<int>();
            while (nums.Count < LotteryDraws.DuelDraw.MinCombinationLength1)
            {
                // Draws a 0-based index below FieldSize1; index i checks number i + 1. The list
                // keeps the picks distinct until the minimum count is reached.
                int i = rand.Next(0, LotteryDraws.DuelDraw.FieldSize1);
                if (!nums.Contains(i))
                {
                    nums.Add(i);
                    // Each check fires CBChecked, which runs AllowClick and may set AutoBet to
                    // false.
                    checkBoxes1[i].IsChecked = true;
                }
            }

            nums.Clear();
            while (nums.Count < LotteryDraws.DuelDraw.MinCombinationLength2)
            {
                int i = rand.Next(0, LotteryDraws.DuelDraw.FieldSize2);
                if (!nums.Contains(i))
                {
                    nums.Add(i);
                    checkBoxes2[i].IsChecked = true;
                }
            }

            // Set after all the boxes are checked, because each CBChecked call on the way resets
            // AutoBet to false.
            LotteryCurrentGame.AutoBet = true;
            GetSum();
        }
        /// <summary>
        /// Нажатие кнопки авто заполнения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Random_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RandomizeCombination();
        }
        /// <summary>
        /// Нажатие флага
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CBChecked(object sender, RoutedEventArgs e)
        {
            // Runs after the box is already checked. A refusal unchecks it again, which fires
            // CBUnChecked and another GetSum before this one.
            if (!AllowClick(LotteryClickType.Field))
            {
                ((CheckBox)sender).IsChecked = false;
            }
            GetSum();
        }
        /// <summary>
        /// Смена состояния флага
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CBUnChecked(object sender, RoutedEventArgs e)
        {
            // Unchecking can only lower the price, so no AllowClick check is needed.
            GetSum();
        }
        /// <summary>
        /// Нажатие кнопки уменьшения числа тиражей участия
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MultipleDrawMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Decreasing the index needs only the lower-bound check, because fewer draws can never
            // raise the price.
            if (multipleDrawIndex > 0)
            {
                multipleDrawIndex--;
                GetSum();
            }
        }
        /// <summary>
        /// Нажатие кнопки увелечения числа тиражей участия
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MultipleDrawPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // AllowClick checks both the upper array bound and the projected price before the
            // index moves.
            if (AllowClick(LotteryClickType.MultipleDraw))
            {
                multipleDrawIndex++;
                GetSum();
            }
        }
        /// <summary>
        /// Нажатие кнопки уменьшения числа множителя
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MultiplierMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Like the draw-count minus button, only the lower bound needs checking.
            if (multiplierIndex > 0)
            {
                multiplierIndex--;
                GetSum();
            }
        }
        /// <summary>
        /// Нажатие кнопки увелечения множителя
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MultiplierPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Moves the index only if the next multiplier stays inside the array and within
            // MaxTicketSum.
            if (AllowClick(LotteryClickType.Multiplier))
            {
                multiplierIndex++;
                GetSum();
            }
        }

        /// <summary>
        /// Нажатие кнопки Инфо
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InfoBtn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A new dialog is created on each press and kept in InfoDlg.
            InfoDlg = new InfoDialog("Правила игры",
                "Как купить билет. \r\n" +
                "Выберите два числа от 1 до 26 в первом игровом поле и два от 1 до 26 — во втором. Вы можете сделать это вручную или автоматически. Также вы можете отметить более двух чисел в любом поле. Это будет развернутая ставка.\r\n\r\n" +
                "Какие опции использовать. \r\n" +
                "Множитель увеличивает ваш выигрыш (максимум — в 100 раз). Также вы можете выбрать, в скольких розыгрышах участвует билет (максимум — 100 тиражей).\r\n\r\n" +
                "Что можно выиграть. \r\n" +
                "Угадав 2 + 2 числа, вы получите накопленный суперприз. Кроме того, в лотерее предусмотрены 7 фиксированных категорий выигрыша, от 60 до 6000 рублей.\r\n\r\n" +
                "Зачем участвовать. \r\n" +
                "Это лотерея с самыми высокими шансами на суперприз среди всех тиражных лотерей. Высокие шансы на выигрыш, в том числе суперприз.");
            // ShowDialog is modal, so the call returns only after the rules dialog is closed.
            InfoDlg.ShowDialog();
        }
    }
}
