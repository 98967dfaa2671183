/*
 * Drives a betting page with three columns of ten number check boxes, radio buttons that choose
 * the play mode, and two steppers that index into the draw's allowed draw counts and multipliers.
 * The checkbox and radio handlers apply per-mode selection rules and then call GetSum, which
 * prices the bet from the checked count, the mode, the draw count, the multiplier and the minimum
 * price, and updates the display. GetCombination writes the selection as "d#d#d:code", and the
 * constructor parses that format back to restore a saved game from LotteryCurrentGame. The plus
 * steppers go through AllowClick, which prices the step they would make and refuses it above
 * NormeVoLimit.MaxTicketSum. The chb1–chb3 and rb fields track the current box in each column and
 * the current mode, and every calculation reads them, so they must be set before GetSum runs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using BellaTro.Enums;
using BellaTro.Static;

using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using ui.advert.NormeVo.Controls.Windows;

using GUIModel.Model;

namespace ui.advert.NormeVo
{
    /// <summary>
    /// Логика взаимодействия для Top3.xaml
    /// </summary>
    public partial class Top3 : ILotteryPage
    {
        #region Варибалы
        /// <summary>
        /// Действие, выполняемое при нажатии на кнопки в нижней панели
        /// </summary>
        public event Action<NormeVoControlButton> onControlButtonClick;
        /// <summary>
        /// Список RadioButton'ов, содержащих варианты ставок
        /// </summary>
        RadioButton[] radioButtons;
        /// <summary>
        /// Список CheckBox'ов для 1-го столбца
        /// </summary>
        CheckBox[] checkBoxes1;
        /// <summary>
        /// Список CheckBox'ов для 2-го столбца
        /// </summary>
        CheckBox[] checkBoxes2;
        /// <summary>
        /// Список CheckBox'ов для 3-го столбца
        /// </summary>
        CheckBox[] checkBoxes3;

        /// <summary>
        /// Стоимость комбинации
        /// </summary>
        decimal combinationCost;
        /// <summary>
        /// Индекс выбранного числа тиражей для игры с множителем
        /// </summary>
        int multipleDrawIndex;
        /// <summary>
        /// Индекс выбранного значения множителя
        /// </summary>
        int multiplierIndex;

        /// <summary>
        /// Выбранный CheckBox 1-го столбца
        /// </summary>
        CheckBox chb1;
        /// <summary>
        /// Выбранный CheckBox 2-го столбца
        /// </summary>
        CheckBox chb2;
        /// <summary>
        /// Выбранный CheckBox 3-го столбца
        /// </summary>
        CheckBox chb3;
        /// <summary>
        /// Выбранный способ игры
        /// </summary>
        RadioButton rb;

        /// <summary>
        /// Звук ставки
        /// </summary>
        public LotterySound Sound { get; private set; }
        #endregion


        #region Методы
        /// <summary>
        /// Stores the sound before raising the PlaySound button event, so a subscriber reading the
        /// Sound property in its handler sees the new value; swapping the two lines would hand it
        /// the previous sound.
        /// </summary>
        private void PlaySound(LotterySound sound)
        {
            this.Sound = sound;
            ControlButtonClick(NormeVoControlButton.PlaySound);
        }

        /// <summary>
        /// Builds the page in a fixed order: images, default indices, the control arrays, default
        /// tracked boxes and mode, an optional restore of a saved game, then a first GetSum. The
        /// arrays and tracked fields must exist before the restore code and GetSum dereference
        /// them.
        /// </summary>
        public Top3()
        {
            this.InitializeComponent();

            LoteryImageLoader.SetImage(GameImg, "logos//Top3.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(LogoImg, "button//Logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(ExitImg, "button//Back.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(RandomImg, "button//Random.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(CleanImg, "button//Clean.png", Visibility.Visible, false);

            // Инициализация
            combinationCost = 0;
            // Index 0 selects the first entry of MultipleDraws and Multiplier; these fields index
            // the same arrays everywhere, so each must stay within its array's bounds.
            multipleDrawIndex = multiplierIndex = 0;

            // Задаем число тиражей и множителя по умолчанию
            MultipleDrawTxt.Text = LotteryDraws.Top3Draw.MultipleDraws[multipleDrawIndex].ToString();
            MultiplierTxt.Text = LotteryDraws.Top3Draw.Multiplier[multiplierIndex].ToString();

            // Составляем списки чекбоксов и радиобаттонов для удобства
            this.radioButtons = new RadioButton[]
            {
                this.rb_1,
                this.rb_2,
                this.rb_3,
                this.rb_4,
                this.rb_5,
                this.rb_6,
                this.rb_7,
                this.rb_8
            };
            // Array order matters: RandomizeCombination picks a box by its position here and
            // CBChecked records positions with Array.IndexOf, while the restore code below matches
            // boxes by Content instead.
            this.checkBoxes1 = new CheckBox[]
            {
                this.cb1_1,
                this.cb1_2,
                this.cb1_3,
                this.cb1_4,
                this.cb1_5,
                this.cb1_6,
                this.cb1_7,
                this.cb1_8,
                this.cb1_9,
                this.cb1_0,
            };
            this.checkBoxes2 = new CheckBox[]
            {
                this.cb2_1,
                this.cb2_2,
                this.cb2_3,
                this.cb2_4,
                this.cb2_5,
                this.cb2_6,
                this.cb2_7,
                this.cb2_8,
                this.cb2_9,
                this.cb2_0,
            };
            this.checkBoxes3 = new CheckBox[]
            {
                this.cb3_1,
                this.cb3_2,
                this.cb3_3,
                this.cb3_4,
                this.cb3_5,
                this.cb3_6,
                this.cb3_7,
                this.cb3_8,
                this.cb3_9,
                this.cb3_0
            };

            // Теперь проставляем чекбоксы и радиобаттоны на экран из существующей комбинации, если текущая игра - Топ 3
            this.chb1 = this.cb1_1;
            // Each column's tracked box defaults to its first entry, so chb1–chb3 are never null;
            // Clean, GetSum and GetCombination dereference them without checks, and they stay
            // unchecked unless the restore below matches a digit.
            this.chb2 = this.cb2_1;
            this.chb3 = this.cb3_1;
            // RadioChecked is the only code that assigns rb, and GetSum at the end of the
            // constructor reads rb.Content, so a mode must be checked before that call; the
            // restore switch may then move the check to another mode.
            this.rb_1.IsChecked = true;

            // Restores only when the saved game is this game and a combination string exists; the
            // string must hold a ':' and its first part two '#' separators, because combination[1]
            // and combination[2] are indexed directly. Example: "3#5#-:7" selects rb_8 and checks
            // 3 in column 1 and 5 in column 2.
            if ((int)LotteryCurrentGame.Game == (int)NormeVoGame.Top3
                && !string.IsNullOrEmpty(LotteryCurrentGame.Combination))
            {
                // Парсим комбинацию
                string[] combination = LotteryCurrentGame.Combination.Split(':');

                // Maps the subgame code after ':' back to a radio button, inverting
                // GetCombination; the paired codes 2/3, 6/7 and 10/11 differ only by whether the
                // digits were distinct, so each pair selects the same button.
                switch (combination[1])
                {
                    case "2":
                    case "3":       // Точно 1
                        this.rb_3.IsChecked = true;
                        break;

                    case "4":       // Любые 3
                        this.rb_4.IsChecked = true;
                        break;

                    case "5":       // Точно 3 + Любые 3
                        this.rb_5.IsChecked = true;
                        break;

                    case "6":
                    case "7":       // Любые 2
                        this.rb_8.IsChecked = true;
                        break;

                    case "8":       // Первые 2 числа
                        this.rb_6.IsChecked = true;
                        break;

                    case "9":       // Последние 2 числа
                        this.rb_7.IsChecked = true;
                        break;

                    case "10":
                    case "11":      // Комбо
                        this.rb_2.IsChecked = true;
                        break;

                    // Any unlisted code, including 1, falls back to rb_1.
                    default:        // Точно 3
                        this.rb_1.IsChecked = true;
                        break;
                }

                // Reuses the variable for the digit part; a "-" placeholder matches no box, so
                // that column keeps its default, unchecked tracked box.
                combination = combination[0].Split('#');

                // Matching compares each box's Content text with the saved digit; if several boxes
                // share a text, the last match becomes the tracked one.
                foreach (CheckBox cb in this.checkBoxes1)
                    if (cb.Content.ToString() == combination[0])
                    {
                        this.chb1 = cb;
                        this.chb1.IsChecked = true;
                    }

                foreach (CheckBox cb in this.checkBoxes2)
                    if (cb.Content.ToString() == combination[1])
                    {
                        this.chb2 = cb;
                        this.chb2.IsChecked = true;
                    }
                foreach (CheckBox cb in this.checkBoxes3)
                    if (cb.Content.ToString() == combination[2])
                    {
                        this.chb3 = cb;
                        this.chb3.IsChecked = true;
                    }

                // Восстанавливаем число тиражей и множитель из сохранённой игры
                for (int i = 0; i < LotteryDraws.Top3Draw.MultipleDraws.Count(); i++)
                    if (LotteryDraws.Top3Draw.MultipleDraws[i] == LotteryCurrentGame.DrawsCount)
                    {
                        // Picks the position whose value equals the saved draw count, and with no
                        // match the index stays 0. GetSum at the end rewrites both stepper texts
                        // from the indices, so the text set here is replaced.
                        multipleDrawIndex = i;
                        MultipleDrawTxt.Text = LotteryDraws.Top3Draw.MultipleDraws[multipleDrawIndex].ToString();
                    }
                for (int i = 0; i < LotteryDraws.Top3Draw.Multiplier.Count(); i++)
                    if (LotteryDraws.Top3Draw.Multiplier[i] == LotteryCurrentGame.Multiplier)
                    {
                        // Same search for the saved multiplier value; an unmatched value leaves
                        // the index at 0.
                        multiplierIndex = i;
                        MultipleDrawTxt.Text = LotteryDraws.Top3Draw.Multiplier[multiplierIndex].ToString();
                    }
            }

            // Запускаем пересчёт
            this.GetSum();
        }
        /// <summary>
        /// Rebuilt from the current boxes and mode on every read, and the out values are discarded.
        /// An empty string means GetCombination caught an exception.
        /// </summary>
        public string Combination
        {
            get
            {
                int drawsCount, multiplier;
                return GetCombination(out drawsCount, out multiplier);
            }
        }
        /// <summary>
        /// Holds the result of the last GetSum call. It is 0 whenever the checked count does not
        /// fit the mode, but it may exceed MaxTicketSum, so callers must still check the limit, as
        /// Next_MouseDown does.
        /// </summary>
        public decimal CombinationCost { get { return this.combinationCost; } }
        public long DrawNumber { get { return LotteryDraws.Top3Draw.DrawNumber; } }
        /// <summary>
        /// These two map the stepper indices to the actual values in the shared draw data.
        /// </summary>
        public int Multiplier { get { return LotteryDraws.Top3Draw.Multiplier[this.multiplierIndex]; } }
        public int DrawsCount { get { return LotteryDraws.Top3Draw.MultipleDraws[this.multipleDrawIndex]; } }
        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<ControlButton> OnControlButtonClick;
        public event Action<GUIElement> OnUIElementClick;
        public InfoDialog InfoDlg { get; set; }

        /// <summary>
        /// Raises the page's own lower-case onControlButtonClick event, which is separate from
        /// OnControlButtonClick, and only when it has a subscriber.
        /// </summary>
        private void ControlButtonClick(NormeVoControlButton cb)
        {
            if (this.onControlButtonClick != null)
                this.onControlButtonClick(cb);
        }
        #endregion


        #region Сосочия событий и т.п.
        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Next is raised only when all of these hold: a positive cost within MaxTicketSum, a
            // non-empty combination string, and a positive draw count and multiplier. The cost is
            // 0 for an incomplete selection, so this also blocks half-filled bets.
            if (this.CombinationCost > 0 && this.CombinationCost <= NormeVoLimit.MaxTicketSum &&
                !string.IsNullOrEmpty(Combination) && this.DrawsCount > 0 && this.Multiplier > 0)
                ControlButtonClick(NormeVoControlButton.Next);
        }

        /// <summary>
        /// Back is forwarded without any checks.
        /// </summary>
        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Back);
        }

        /// <summary>
        /// Возвращает всё в исходное положение
        /// </summary>
        /// <param name="onlyFields">Только чекбоксы или всё</param>
        private void Clean(bool onlyFields = false)
        {
            // With onlyFields false, both steppers also return to their first value;
            // RandomizeCombination passes true so the chosen draw count and multiplier are kept.
            if (!onlyFields)
            {
                multipleDrawIndex = 0;
                MultipleDrawTxt.Text = LotteryDraws.Top3Draw.MultipleDraws[multipleDrawIndex].ToString();
                multiplierIndex = 0;
                MultiplierTxt.Text = LotteryDraws.Top3Draw.Multiplier[multiplierIndex].ToString();
            }

            // Unchecks only the tracked box of each column, which is enough because CBChecked
            // keeps at most one box checked per column.
            chb1.IsChecked = chb2.IsChecked = chb3.IsChecked = false;
            GetSum();
        }

        /// <summary>
        /// Builds "s1#s2#s3:code", where each s is the tracked box's Content when it is checked,
        /// else "-", and code identifies the mode plus the digit pattern. Separate if-statements
        /// choose the mode, so if more than one radio button were checked, the last matching one
        /// would win.
        /// </summary>
        private string GetCombination(out int drawsCount, out int multiplier)
        {
            string s1, s2, s3;
            int subgame;
            string combination;

            try
            {
                // Reads the values first. Any exception in this block, such as an index outside
                // the arrays, lands in the catch, which reports 0 for both values and an empty
                // string.
                drawsCount = LotteryDraws.Top3Draw.MultipleDraws[multipleDrawIndex];
                multiplier = LotteryDraws.Top3Draw.Multiplier[multiplierIndex];

                s1 = s2 = s3 = string.Empty;
                // Code 1 is the fallback when no branch below matches, for example rb_6 or rb_7
                // with all three digits checked.
                subgame = 1;

                if (chb1.IsChecked == true)
                    s1 = chb1.Content.ToString();
                if (chb2.IsChecked == true)
                    s2 = chb2.Content.ToString();
                if (chb3.IsChecked == true)
                    s3 = chb3.Content.ToString();

                // All three digits are checked. The distinctness tests give paired codes: rb_2
                // gives 10 for three different digits and 11 otherwise, rb_3 gives 2 or 3, rb_8
                // gives 7 or 6. Example: 4, 4, 9 with rb_2 gives "4#4#9:11".
                if (!string.IsNullOrEmpty(s1) && !string.IsNullOrEmpty(s2) && !string.IsNullOrEmpty(s3))
                {
                    if (rb_1.IsChecked == true)      // Точно 3
                    {
                        subgame = 1;
                    }
                    if (rb_2.IsChecked == true)      // Комбо
                    {
                        subgame = s1 != s2 && s1 != s3 && s2 != s3 ? 10 : 11;
                    }
                    if (rb_3.IsChecked == true)      // Точно 1
                    {
                        subgame = s1 != s2 && s1 != s3 && s2 != s3 ? 2 : 3;
                    }
                    if (rb_8.IsChecked == true)      // Любые 2
                    {
                        subgame = s1 != s2 && s1 != s3 && s2 != s3 ? 7 : 6;
                    }
                    if (rb_4.IsChecked == true)      // Любые 3
                    {
                        subgame = 4;
                    }
                    if (rb_5.IsChecked == true)      // Точно 3 + Любые 3
                    {
                        subgame = 5;
                    }
                }
                else if (string.IsNullOrEmpty(s1) && string.IsNullOrEmpty(s2) || 
                    (string.IsNullOrEmpty(s1) && string.IsNullOrEmpty(s3) || string.IsNullOrEmpty(s2) && string.IsNullOrEmpty(s3)))
                {
                    // Если отмечено не более одного элемента, отправляем Последние 2, а для Точно 1 - его код
                    subgame = 9;
                    // At most one digit is checked here, and the code defaults to 9. For rb_3 the
                    // distinctness test always fails, because at least two strings are empty and
                    // therefore equal, so the code is 3. Example: only 5 in column 2 with rb_3
                    // gives "-#5#-:3".
                    if (rb_3.IsChecked == true)         // Точно 1
                    {
                        subgame = s1 != s2 && s1 != s3 && s2 != s3 ? 2 : 3;
                    }
                }
                else
                {
                    // Exactly two digits are checked. The empty third string differs from any
                    // digit, so rb_8 gives 7 when the two digits differ and 6 when they match: 3
                    // and 5 in columns 1 and 2 give "3#5#-:7", and 3 and 3 give "3#3#-:6".
                    if (rb_6.IsChecked == true)         // Первые 2
                    {
                        subgame = 8;
                    }
                    if (rb_7.IsChecked == true)         // Последние 2
                    {
                        subgame = 9;
                    }
                    if (rb_8.IsChecked == true)         // Любые 2
                    {
                        subgame = s1 != s2 && s1 != s3 && s2 != s3 ? 7 : 6;
                    }
                    if (rb_4.IsChecked == true)         // Любые 3
                    {
                        subgame = 4;
                    }
                    if (rb_5.IsChecked == true)         // Точно 3 + Любые 3
                    {
                        subgame = 5;
                    }
                }

                // The "-" placeholders keep all three positions in the string, which the
                // constructor's Split('#') relies on when restoring.
                if (string.IsNullOrEmpty(s1))
                    s1 = "-";
                if (string.IsNullOrEmpty(s2))
                    s2 = "-";
                if (string.IsNullOrEmpty(s3))
                    s3 = "-";
                combination = string.Format("{0}#{1}#{2}:{3}", s1, s2, s3, subgame);
            }
            catch
            {
                // Any failure yields an empty combination and zero draws and multiplier, which
                // Next_MouseDown treats as not ready.
                drawsCount = multiplier = 0;
                combination = string.Empty;
            }

            return combination;
        }
        /// <summary>
        /// Пересчитывает сумму ставки
        /// </summary>
        private void GetSum()
        {
            // Отображаем информацию о тираже на входящий момент
            DrawNumberTxt.Text = string.Format("Тираж\n№{0}", LotteryDraws.Top3Draw.DrawNumber);

            // The jackpot line is shown only when the draw has exactly one jackpot value and it is
            // positive; otherwise it is blanked.
            if (LotteryDraws.Top3Draw.Jackpot.Length == 1 && LotteryDraws.Top3Draw.Jackpot[0] > 0)
                JackpotTxt.Text = string.Format("Суперприз\n{0:N0} Р", LotteryDraws.Top3Draw.Jackpot[0]);
            else
                JackpotTxt.Text = string.Empty;

            // Starts from the not-ready look: sum and warning hidden, Next dimmed. Only a
            // complete, in-limit bet further down turns them back on, so the early return below
            // leaves this state.
            SumPnl.Visibility = WarningTxt.Visibility = Visibility.Hidden;
            NextBtn.Opacity = 0.6;

            // Обрабатываем значение множителя
            if (multipleDrawIndex == 0)
                MultipleDrawMinusBtn.Opacity = 0.6;
            else MultipleDrawMinusBtn.Opacity = 1;

            // Steppers are dimmed at either end of their arrays. This is only visual; the click
            // handlers do their own range checks.
            if (multipleDrawIndex == LotteryDraws.Top3Draw.MultipleDraws.Length - 1)
                MultipleDrawPlusBtn.Opacity = 0.6;
            else MultipleDrawPlusBtn.Opacity = 1;

            if (multiplierIndex == 0)
                MultiplierMinusBtn.Opacity = 0.6;
            else MultiplierMinusBtn.Opacity = 1;

            if (multiplierIndex == LotteryDraws.Top3Draw.Multiplier.Length - 1)
                MultiplierPlusBtn.Opacity = 0.6;
            else MultiplierPlusBtn.Opacity = 1;

            // Both values are rewritten from the indices on every call, which keeps the texts in
            // step after any index change.
            MultiplierTxt.Text = LotteryDraws.Top3Draw.Multiplier[multiplierIndex].ToString();
            MultipleDrawTxt.Text = LotteryDraws.Top3Draw.MultipleDraws[multipleDrawIndex].ToString();

            // Считаем количество выбранных чисел
            this.combinationCost = 0;
            // count is the number of columns whose tracked box is checked, from 0 to 3.
            int count = 0;

            if (chb1.IsChecked == true)
                count++;
            if (chb2.IsChecked == true)
                count++;
            if (chb3.IsChecked == true)
                count++;

            // Выбираем количество исходов
            int combos = 1;
            int subgame;
            // subgame is how many digits the mode needs: 2 for the three two-number modes, 1 for
            // "Точно 1", and 3 for the rest, including any unknown caption. The switch matches on
            // rb's caption text, so changing a caption changes the pricing.
            switch (rb.Content.ToString())
            {
                case "Первые 2 числа":
                case "Последние 2 числа":
                case "Любые 2":
                    subgame = 2;
                    break;

                case "Точно 1":
                    subgame = 1;
                    break;

                case "Комбо":
                    subgame = 3;
                    // For "Комбо", combos is 3 when any two tracked boxes share Content and 6
                    // otherwise. The comparison uses the tracked boxes' captions whether or not
                    // they are checked, but it only affects the price once count reaches 3.
                    if (chb1.Content.ToString() == chb2.Content.ToString() ||
                        chb2.Content.ToString() == chb3.Content.ToString() || chb1.Content.ToString() == chb3.Content.ToString())
                        combos = 3;
                    else combos = 6;
                    break;

                default:
                    subgame = 3;
                    break;
            }

            // Pricing needs exactly the mode's number of digits; with fewer or more, the cost
            // stays 0 and the page keeps the not-ready look.
            if (count != subgame)
                return;

            // Since count equals subgame here, this is count!/(0!·count!), which is 1 when
            // Factorial returns true factorials.
            decimal combinations = LotteryMath.Factorial(count) /
                    (LotteryMath.Factorial(count - subgame) * LotteryMath.Factorial(subgame));

            // Cost = combos × combinations × draws × multiplier × MinPrice. Example: "Комбо" with
            // 1, 2, 3, a draw count of 2, multiplier 3 and MinPrice 50 gives 6 × 1 × 2 × 3 × 50 =
            // 1800.
            this.combinationCost = combos * combinations * LotteryDraws.Top3Draw.MultipleDraws[this.multipleDrawIndex] *
                LotteryDraws.Top3Draw.Multiplier[this.multiplierIndex] * LotteryDraws.Top3Draw.MinPrice;

            // A cost above MaxTicketSum stays in combinationCost, but it is not displayed and Next
            // stays dimmed.
            if (this.combinationCost > 0 && this.combinationCost <= NormeVoLimit.MaxTicketSum)
            {
                SumTxt.Text = string.Format("{0:N0} Р", this.combinationCost);
                SumPnl.Visibility = Visibility.Visible;
                NextBtn.Opacity = 1;
            }
        }

        /// <summary>
        /// Проверяем можно ли добавить число в комбинацию
        /// </summary>
        /// <param name="clickType">Счётчик для проверки</param>
        private bool AllowClick(LotteryClickType clickType)
        {
            // Prices the bet as it would be after the requested step and reports whether the step
            // may proceed. It works on copies of the two indices, never on the real fields, and
            // returns false on any exception.
            bool result;

            try
            {
                // Считаем количество выбранных чисел
                int drawsCount = this.multipleDrawIndex, multiplier = this.multiplierIndex;
                // Repeats GetSum's checked-count and mode-size logic so that the check uses the
                // current selection.
                var count = 0;

                // Счётчик выбранных элементов
                if (chb1.IsChecked == true)
                    count++;
                if (chb2.IsChecked == true)
                    count++;
                if (chb3.IsChecked == true)
                    count++;

                // Проверяем может ли пользователь добавить дополнительное число к комбинации
                int combos = 1;
                int subgame;
                switch (rb.Content.ToString())
                {
                    case "Первые 2 числа":
                    case "Последние 2 числа":
                    case "Любые 2":
                        subgame = 2;
                        break;

                    case "Точно 1":
                        subgame = 1;
                        break;

                    case "Комбо":
                        subgame = 3;
                        if (chb1.Content.ToString() == chb2.Content.ToString() ||
                            chb2.Content.ToString() == chb3.Content.ToString() || chb1.Content.ToString() == chb3.Content.ToString())
                        {
                            combos = 3;
                        }
                        else
                        {
                            combos = 6;
                        }
                        break;

                    default:
                        subgame = 3;
                        break;
                }

                // Обрабатываем попытку пользователя
                switch (clickType)
                {
                    // Simulates the click by advancing the matching copy; a Field click leaves
                    // both copies unchanged and only rechecks the current cost.
                    case LotteryClickType.MultipleDraw:
                        drawsCount += 1;
                        break;
                    case LotteryClickType.Multiplier:
                        multiplier += 1;
                        break;
                    case LotteryClickType.Field:
                        break;
                }

                // Если тиражей или множителей больше установленного лимита - запрещаем
                if (drawsCount >= LotteryDraws.Top3Draw.MultipleDraws.Count() ||
                    multiplier >= LotteryDraws.Top3Draw.Multiplier.Count())
                {
                    // Refuses a step past the last array entry before the arrays are indexed with
                    // the advanced values.
                    result = false;
                    return result;
                }

                // Если выбранное число меньше допустимого для данной комбинации, разрешаем добавлять их до тех пор, пока не будет достигнут лимит
                if (count != subgame)
                {
                    // For an incomplete selection, prices the complete bet the mode will need, so
                    // the steppers cannot climb to values that a later digit would push over the
                    // limit. "Точно 1" is priced with count = subgame = 2, which is one
                    // combination like any complete selection.
                    switch (rb.Content.ToString())         // Точно 3, Любые 3, Точно 3 + Любые 3, Первые 2, Последние 2, Любые 2, Точно 1, Комбо
                    {
                        case "Первые 2 числа":
                        case "Последние 2 числа":
                        case "Любые 2":
                            count = subgame = 2;
                            break;

                        case "Точно 1":
                            count = subgame = 2;
                            break;

                        // An incomplete "Комбо" is priced with the costlier 6 combos, so whatever
                        // digits are picked later stay within the limit.
                        case "Комбо":
                            if (count < 3)
                            {
                                count = subgame = 3;
                                combos = 6;
                            }
                            break;

                        // Three-digit modes are priced as a full three-digit selection.
                        default:
                            count = subgame = 3;
                            break;
                    }
                }

                // Считаем количество комбинаций
                long combinations = LotteryMath.Factorial(count) /
                    (LotteryMath.Factorial(count - subgame) * LotteryMath.Factorial(subgame));

                // Если стоимость превышает максимальную, запрещаем изменять количество тиражей или множитель
                var sum = combos * combinations * LotteryDraws.Top3Draw.MultipleDraws[drawsCount] *
                        LotteryDraws.Top3Draw.Multiplier[multiplier] * LotteryDraws.Top3Draw.MinPrice;
                // Example: a two-number mode with one digit checked, on a multiplier step, is
                // priced with count = subgame = 2, so sum = 1 × 1 × draws[index] ×
                // multiplier[index + 1] × MinPrice. Above MaxTicketSum, the step is refused and
                // the "Warning" storyboard resource plays on WarningTxt; if that resource is
                // missing, FindResource throws and the catch returns false.
                if (sum > NormeVoLimit.MaxTicketSum)
                {
                    WarningTxt.Text = "Сумма билета" + Environment.NewLine + "не может превышать" +
                        string.Format("{0:N0}р", NormeVoLimit.MaxTicketSum);
                    ((Storyboard)this.FindResource("Warning")).Begin(WarningTxt);
                    result = false;
                    return result;
                }

                // An allowed change marks the bet as no longer automatic; RandomizeCombination
                // sets AutoBet back to true.
                LotteryCurrentGame.AutoBet = false;
                result = true;
            }
            catch (Exception)
            {
                // Any exception refuses the change.
                result = false;
            }
            return result;
        }

        private void Clean_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Clean(false);
        }

        /// <summary>
        /// Рандомизирует комбинцию и ставит её на экран
        /// </summary>
        public void RandomizeCombination()
        {
            // Возращаем чекбоксы в изначальное положение
            this.Clean(true);

            // Clears only the three columns, keeping the steppers, then draws one random position
            // per column.
            var rnd = new Random();
            // Starting all three at 0 makes the loop below run at least once; it repeats until the
            // positions are not all equal, so the three columns never all get the same position.
            int cb1i = 0, cb2i = 0, cb3i = 0;

            // Исполняем костыли
            while (cb1i == cb2i && cb2i == cb3i)
            {
                // Each position is in [0, FieldSize), so a FieldSize above the column arrays'
                // length of 10 would throw when the arrays are indexed below.
                cb1i = rnd.Next(0, LotteryDraws.Top3Draw.FieldSize);
                cb2i = rnd.Next(0, LotteryDraws.Top3Draw.FieldSize);
                cb3i = rnd.Next(0, LotteryDraws.Top3Draw.FieldSize);
            }

            // Список рандомизаторов. 1 - cb1, 2 - cb2, 3 - cb3
            var rndSwitch = new int[] { 1, 2, 3 };
            // Рандомизируем рандомизатор
            rndSwitch = (from x in rndSwitch orderby rnd.Next() select x).ToArray();
            // Boxes are checked in a random column order. If CBChecked handles these boxes'
            // Checked events, its mode rules keep or drop columns according to the last-checked
            // box ("Точно 1" keeps only that one, "Любые 2" rejects a third), so the order decides
            // which columns survive.
            foreach (int item in rndSwitch)            // 2 3 1 - 3 1 2 - 1 2 3 и т. д.
                switch (item)
                {
                    case 1:
                        this.chb1 = this.checkBoxes1[cb1i];
                        this.chb1.IsChecked = true;
                        break;
                    case 2:
                        this.chb2 = this.checkBoxes2[cb2i];
                        this.chb2.IsChecked = true;
                        break;
                    case 3:
                        this.chb3 = this.checkBoxes3[cb3i];
                        this.chb3.IsChecked = true;
                        break;
                }

            // Marks the bet as generated before recomputing the cost; a later successful
            // AllowClick clears this flag.
            LotteryCurrentGame.AutoBet = true;
            this.GetSum();
        }

        private void Random_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RandomizeCombination();
        }

        /// <summary>
        /// Проверяем можно ли отмечать чекбоксы (контроль за 2/10 чекбоксами в каждой коллекции)
        /// </summary>
        private void CBChecked(object sender, RoutedEventArgs e)
        {
            // Сначала исключим возможность лишний раз дёрнуть. Сначало сравниваем индекс с предыдущими и проверяем чекда предыдущие
            int cb1i = -1, cb2i = -1, cb3i = -1;
            // Тестируем по индексу:
            if (this.chb1.IsChecked == true)
                cb1i = Array.IndexOf(this.checkBoxes1, this.chb1);
            // Positions of the currently checked tracked boxes are captured before the sender
            // replaces one of them, with -1 for an unchecked column; the rollback rules below use
            // them to restore the previous digit.
            if (this.chb2.IsChecked == true)
                cb2i = Array.IndexOf(this.checkBoxes2, this.chb2);
            if (this.chb3.IsChecked == true)
                cb3i = Array.IndexOf(this.checkBoxes3, this.chb3);

            CheckBox cb = (CheckBox)sender;

            #region Бл...Чекбоксы
            // The sender becomes its column's tracked box, and every other box in that column is
            // unchecked, which keeps at most one checked digit per column.
            if (this.checkBoxes1.Contains(cb))
            {
                this.chb1 = cb;

                foreach (CheckBox item in this.checkBoxes1)
                    if (item != cb)
                        item.IsChecked = false;
            }
            if (this.checkBoxes2.Contains(cb))
            {
                this.chb2 = cb;

                foreach (CheckBox item in this.checkBoxes2)
                    if (item != cb)
                        item.IsChecked = false;
            }
            if (this.checkBoxes3.Contains(cb))
            {
                this.chb3 = cb;

                foreach (CheckBox item in this.checkBoxes3)
                    if (item != cb)
                        item.IsChecked = false;
            }
            #endregion

            #region Нахер контроль за рутиной - юзер будет проверятся при попытке поставить ставку
            // Все чекбоксы собраны выше, теперь делаем проверку удаления чекбоксов (один из группы)
            switch (rb.Content.ToString())         // Точно 3, Любые 3, Точно 3 + Любые 3, Первые 2, Последние 2, Любые 2, Точно 1, Комбо
            {
                // In "Любые 3", "Точно 3 + Любые 3" and "Комбо", three identical digits are not
                // allowed: the clicked column reverts to its previous box if it had one, and the
                // clicked box is unchecked. Example: columns 2 and 3 hold 7 and column 1 holds 4;
                // checking 7 in column 1 re-checks 4 and clears 7, and if column 1 was empty, 7 is
                // simply cleared.
                case "Любые 3":
                    NoteTxt.Text = "Нужно угадать 3 выпавших числа в любом порядке";

                    if (this.chb1.IsChecked == true && this.chb2.IsChecked == true && this.chb3.IsChecked == true &&
                        this.chb1.Content.ToString() == this.chb2.Content.ToString() && this.chb2.Content.ToString() == this.chb3.Content.ToString())
                    {
                        if (cb == this.chb1 && cb1i >= 0)
                        {
                            this.chb1 = this.checkBoxes1[cb1i];
                            this.chb1.IsChecked = true;
                        }
                        if (cb == this.chb2 && cb2i >= 0)
                        {
                            this.chb2 = this.checkBoxes2[cb2i];
                            this.chb2.IsChecked = true;
                        }
                        if (cb == this.chb3 && cb3i >= 0)
                        {
                            this.chb3 = this.checkBoxes3[cb3i];
                            this.chb3.IsChecked = true;
                        }

                        // Runs even when the column had no previous box (index -1), so the
                        // identical triple is broken in every case.
                        cb.IsChecked = false;
                    }
                    break;

                case "Точно 3 + Любые 3":
                    NoteTxt.Text = "Нужно угадать 3 выпавших числа в точном порядке либо 3 выпавших числа в любом порядке";

                    if (this.chb1.IsChecked == true && this.chb2.IsChecked == true && this.chb3.IsChecked == true &&
                        this.chb1.Content.ToString() == this.chb2.Content.ToString() && this.chb2.Content.ToString() == this.chb3.Content.ToString())
                    {
                        if (cb == this.chb1 && cb1i >= 0)
                        {
                            this.chb1 = this.checkBoxes1[cb1i];
                            this.chb1.IsChecked = true;
                        }
                        if (cb == this.chb2 && cb2i >= 0)
                        {
                            this.chb2 = this.checkBoxes2[cb2i];
                            this.chb2.IsChecked = true;
                        }
                        if (cb == this.chb3 && cb3i >= 0)
                        {
                            this.chb3 = this.checkBoxes3[cb3i];
                            this.chb3.IsChecked = true;
                        }

                        cb.IsChecked = false;
                    }
                    break;

                case "Первые 2 числа":
                    NoteTxt.Text = "Нужно угадать первые 2 выпавших числа";
                    // A click in column 3 under this mode is undone at once, and any check in
                    // column 3 is cleared. The property is set directly rather than through
                    // CBUnChecked, so the GetSum at the end does the recalculation.
                    chb3.IsChecked = false;
                    break;

                case "Последние 2 числа":
                    NoteTxt.Text = "Нужно угадать последние 2 выпавших числа";
                    // The same rule for column 1, which this mode does not use.
                    chb1.IsChecked = false;
                    break;

                case "Любые 2":
                    NoteTxt.Text = "Нужно угадать 2 числа в любом порядке";

                    // A third digit is rejected by unchecking the box just clicked, so at most two
                    // columns stay checked.
                    if (this.chb1.IsChecked == true && this.chb2.IsChecked == true && this.chb3.IsChecked == true)
                        CBUnChecked(cb, null);
                    break;

                case "Точно 1":
                    NoteTxt.Text = "Нужно угадать 1 число и его расположение";

                    // Keeps only the clicked column: the other two tracked boxes are unchecked
                    // through CBUnChecked, and each of those calls also recomputes the sum.
                    if (cb == this.chb1)
                    {
                        CBUnChecked(this.chb2, null);
                        CBUnChecked(this.chb3, null);
                    }
                    if (cb == this.chb2)
                    {
                        CBUnChecked(this.chb1, null);
                        CBUnChecked(this.chb3, null);
                    }
                    if (cb == this.chb3)
                    {
                        CBUnChecked(this.chb1, null);
                        CBUnChecked(this.chb2, null);
                    }
                    break;

                case "Комбо":
                    NoteTxt.Text = "Нужно отметить 1 + 2 одинаковых числа или 3 разных числа. Выигрыш возможен, если выпадет комбинация из любых отмеченных чисел";

                    if (this.chb1.IsChecked == true && this.chb2.IsChecked == true && this.chb3.IsChecked == true &&
                        this.chb1.Content.ToString() == this.chb2.Content.ToString() && this.chb2.Content.ToString() == this.chb3.Content.ToString())
                    {
                        if (cb == this.chb1 && cb1i >= 0)
                        {
                            this.chb1 = this.checkBoxes1[cb1i];
                            this.chb1.IsChecked = true;
                        }
                        if (cb == this.chb2 && cb2i >= 0)
                        {
                            this.chb2 = this.checkBoxes2[cb2i];
                            this.chb2.IsChecked = true;
                        }
                        if (cb == this.chb3 && cb3i >= 0)
                        {
                            this.chb3 = this.checkBoxes3[cb3i];
                            this.chb3.IsChecked = true;
                        }

                        cb.IsChecked = false;
                    }
                    break;
            }
            #endregion

            // Recomputes after the rules have run, so the display reflects the final selection.
            this.GetSum();
        }

        /// <summary>
        /// Also called directly with a tracked box, or with null to only recompute; e is never
        /// read.
        /// </summary>
        private void CBUnChecked(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                CheckBox cb = (CheckBox)sender;
                cb.IsChecked = false;
            }

            this.GetSum();
        }

        private void MultipleDrawMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only the lower bound is guarded; unlike the plus handlers, no AllowClick cost check
            // runs here.
            if (this.multipleDrawIndex > 0)
            {
                multipleDrawIndex--;
                GetSum();
            }
        }

        private void MultipleDrawPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // AllowClick both bounds-checks and prices the step, and the index changes only when
            // it returns true.
            if (this.AllowClick(LotteryClickType.MultipleDraw))
            {
                multipleDrawIndex++;
                GetSum();
            }
        }

        private void MultiplierMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.multiplierIndex > 0)
            {
                multiplierIndex--;
                GetSum();
            }
        }

        private void MultiplierPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.AllowClick(LotteryClickType.Multiplier))
            {
                multiplierIndex++;
                GetSum();
            }
        }

        private void RadioChecked(object sender, RoutedEventArgs e)
        {
            // RadioChecked is the only code that assigns rb; GetSum, AllowClick and CBChecked all
            // switch on rb.Content, so they depend on a radio button having been checked first.
            rb = (RadioButton)sender;

            switch (rb.Content.ToString())
            {
                case "Точно 3":
                    NoteTxt.Text = "Нужно угадать 3 выпавших числа в точном порядке";
                    break;

                case "Любые 3":
                    NoteTxt.Text = "Нужно угадать 3 выпавших числа в любом порядке";

                    // Entering a mode that forbids three identical digits drops column 3 when all
                    // three match, so 5, 5, 5 becomes 5, 5, -.
                    if (this.chb1.IsChecked == true && this.chb2.IsChecked == true && this.chb3.IsChecked == true &&
                        this.chb1.Content.ToString() == this.chb2.Content.ToString() && this.chb2.Content.ToString() == this.chb3.Content.ToString())
                        CBUnChecked(this.chb3, null);
                    break;

                case "Точно 3 + Любые 3":
                    NoteTxt.Text = "Нужно угадать 3 выпавших числа в точном порядке либо 3 выпавших числа в любом порядке"; ;

                    if (this.chb1.IsChecked == true && this.chb2.IsChecked == true && this.chb3.IsChecked == true &&
                        this.chb1.Content.ToString() == this.chb2.Content.ToString() && this.chb2.Content.ToString() == this.chb3.Content.ToString())
                        CBUnChecked(this.chb3, null);
                    break;

                // Each two-number mode clears the column it does not use: column 3 here and column
                // 1 for "Последние 2 числа".
                case "Первые 2 числа":
                    NoteTxt.Text = "Нужно угадать первые 2 выпавших числа";
                    CBUnChecked(this.chb3, null);
                    break;

                case "Последние 2 числа":
                    NoteTxt.Text = "Нужно угадать последние 2 выпавших числа";
                    CBUnChecked(this.chb1, null);
                    break;

                case "Любые 2":
                    NoteTxt.Text = "Нужно угадать 2 числа в любом порядке";

                    // With three digits checked, column 2 is dropped, leaving columns 1 and 3.
                    if (this.chb1.IsChecked == true && this.chb2.IsChecked == true && this.chb3.IsChecked == true)
                        CBUnChecked(this.chb2, null);
                    break;

                case "Точно 1":
                    NoteTxt.Text = "Нужно угадать 1 число и его расположение";

                    // Reduces the selection to one column with pairwise checks in this order: with
                    // all three checked, column 3 goes at the first test and column 2 at the
                    // third, keeping column 1; columns 2 and 3 keep column 2; columns 1 and 2 keep
                    // column 1.
                    if (this.chb1.IsChecked == true && this.chb3.IsChecked == true)
                        CBUnChecked(this.chb3, null);
                    if (this.chb2.IsChecked == true && this.chb3.IsChecked == true)
                        CBUnChecked(this.chb3, null);
                    if (this.chb1.IsChecked == true && this.chb2.IsChecked == true)
                        CBUnChecked(this.chb2, null);
                    break;

                case "Комбо":
                    NoteTxt.Text = "Нужно отметить 1 + 2 одинаковых числа или 3 разных числа. Выигрыш возможен, если выпадет комбинация из любых отмеченных чисел";

                    if (this.chb1.IsChecked == true && this.chb2.IsChecked == true && this.chb3.IsChecked == true &&
                        this.chb1.Content.ToString() == this.chb2.Content.ToString() && this.chb2.Content.ToString() == this.chb3.Content.ToString())
                        CBUnChecked(this.chb3, null);
                    break;
            }

            // Recomputes once more; the CBUnChecked calls above already did so, but modes that
            // needed no adjustment still rely on this call.
            this.GetSum();
        }

        private void InfoBtn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the rules dialog with fixed text and keeps the instance in the public InfoDlg
            // property.
            InfoDlg = new InfoDialog("Правила игры",
                "Как купить билет. " + Environment.NewLine + "Выберите способ игры и отметьте числа в столбцах вручную или автоматически. " +
                "Обратите внимание, что в зависимости от способа игры вы должны отметить одно, два или три числа." + Environment.NewLine + Environment.NewLine +
                "Какие опции использовать. " + Environment.NewLine + "«Множитель» увеличивает ваш выигрыш (максимум — в 100 раз). " +
                "Также вы можете выбрать, в скольких розыгрышах участвует билет (максимум — 100 тиражей)." + Environment.NewLine + Environment.NewLine +
                "Что можно выиграть. " + Environment.NewLine + "Выигрыш зависит от способа игры и множителя, который вы используете. Крупнейший выигрыш — 14 000 000 рублей." + Environment.NewLine + Environment.NewLine +
                "Зачем участвовать. " + Environment.NewLine + "Это лотерея с простыми правилами и высокими шансами на победу.");
            InfoDlg.ShowDialog();
        }
        #endregion
    }
}
