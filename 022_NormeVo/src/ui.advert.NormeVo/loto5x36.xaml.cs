/*
 * Builds a ticket-entry page for a 5x36 lottery: a 36-number main field, a 4-number second field,
 * a draw picker, and stepper controls for the number of consecutive draws and a multiplier. The
 * constructor loads images, collects the checkboxes into arrays and fills the draw combo. If the
 * shared current game belongs to this lottery, it then restores the saved combination, bet and
 * draw. Every change to a checkbox, the draw count or the multiplier goes through AllowClick
 * (where it can raise the stake) and then GetSum. GetSum recomputes the cost as combinations ×
 * draws × multiplier × minimum price and enables Next only when that cost is within the ticket
 * limit. Navigation and sound requests leave the page only through the onControlButtonClick event,
 * whose handler reads Combination, CombinationCost, DrawNumber, DrawsCount, Multiplier and Sound.
 */
using BellaTro.Static;
using BellaTro.Enums;
using BellaTro.Helpers;

using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Collections.Generic;

using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Controls.Control;
using Image = System.Windows.Controls.Image;
using Panel = System.Windows.Controls.Panel;
using VerticalAlignment = System.Windows.VerticalAlignment;
using UserControl = System.Windows.Controls.UserControl;
using System.Linq;

namespace ui.advert.NormeVo
{
    using Helpers;
    using Shared.PageInterfaces;
    using GUIModel.Model;
    using ui.Shared.Structs;

    /// <summary>
    /// Логика взаимодействия для Loto5x36.xaml
    /// </summary>
    public partial class Loto5x36 : Page, ILotteryPage
    {
        #region Events
        #region Delegates
        /// <summary>
        /// Делегат события контроллера
        /// для взаимодействия страниц
        /// </summary>
        public event Action<NormeVoControlButton>
            onControlButtonClick;
        #endregion

        /// <summary>
        /// Генерирует определенный звук
        /// </summary>
        public LotterySound Sound { get; private set; }
        /// <summary>
        /// Stores the sound before raising the PlaySound button event, so a handler of
        /// onControlButtonClick can read it back from the Sound property.
        /// </summary>
        private void PlaySound(LotterySound sound)
        {
            Sound = sound;
            ControlButtonClick(NormeVoControlButton.PlaySound);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Стандартный конструктор страницы
        /// </summary>
        public Loto5x36()
        {
            //Подгружаем форму
            InitializeComponent();
            #region Load Images
            // Every image is loaded as visible; the last argument is passed as false for all five.
            LoteryImageLoader.SetImage(GameImg, $@"logos//Loto5x36.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(LogoImg, $@"button//Logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(ExitImg, $@"button//Back.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(RandomImg, $@"button//Random.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(CleanImg, $@"button//Clean.png", Visibility.Visible, false);

            // Array order matters: restoring a saved combination checks checkBoxes1[t - 1] for
            // number t, so box n must sit at index n - 1.
            checkBoxes1 = new CheckBox[]
            {
                cb1_1, cb1_2, cb1_3, cb1_4, cb1_5, cb1_6, cb1_7, cb1_8, cb1_9,
                cb1_10, cb1_11, cb1_12, cb1_13, cb1_14, cb1_15, cb1_16, cb1_17,
                cb1_18, cb1_19, cb1_20, cb1_21, cb1_22, cb1_23, cb1_24, cb1_25,
                cb1_26, cb1_27, cb1_28, cb1_29, cb1_30, cb1_31, cb1_32, cb1_33,
                cb1_34, cb1_35, cb1_36
            };
            checkBoxes2 = new CheckBox[]
            {
                cb2_1, cb2_2, cb2_3, cb2_4
            };
            #endregion
            #region Stavka
            // Both steppers start at their first option; the two indices select entries in the
            // lottery's MultipleDraws and Multiplier arrays and are never stored as raw values.
            multipleDrawIndex =
            multiplierIndex = 0;
            MultipleDrawTxt.Text = LotteryDraws.Loto5x36Draw.MultipleDraws[multipleDrawIndex].ToString();
            MultiplierTxt.Text = LotteryDraws.Loto5x36Draw.Multiplier[multiplierIndex].ToString();

            combinationCost = 0;
            #endregion

            #region Draws
            // The current draw is always the first combo item, with the draw number in Tag;
            // DrawNumber later casts that Tag back to long.
            ComboBoxItem cb1 = new ComboBoxItem
            {
                Tag = LotteryDraws.Loto5x36Draw.DrawNumber
            };
            StackPanel sp = new StackPanel
            {
                Orientation = Orientation.Vertical
            };
            sp.Children.Add(new TextBlock
            {
                Text = $@"Тираж №{LotteryDraws.Loto5x36Draw.DrawNumber}"
            }); // Номер розыгрыша
            sp.Children.Add(new TextBlock
            {
                Text = $@"{LotteryDraws.Loto5x36Draw.DrawTime.ToShortDateString()}"
            }); // Дата розыгрыша
            cb1.Content = sp;
            DrawsCombo.Items.Add(cb1);
            DrawsCombo.SelectedIndex = 0;

            // Further draws are appended after the current one, each showing its number and short
            // date in 19-pt Roboto text.
            if (LotteryDraws.Loto5x36Draw.OtherDraws != null && LotteryDraws.Loto5x36Draw.OtherDraws.Count > 0)
            {
                foreach (KeyValuePair<long, DateTime> dw in LotteryDraws.Loto5x36Draw.OtherDraws)
                {
                    bool canAdd = true;
                    // Duplicates are found by comparing Tag strings, so a draw already listed (for
                    // example the current draw appearing again in OtherDraws) is added only once.
                    foreach (ComboBoxItem i in DrawsCombo.Items)
                    {
                        if (i.Tag.ToString() == dw.Key.ToString())
                        {
                            canAdd = false;
                            break;
                        }
                    }

                    if (canAdd)
                    {
                        cb1 = new ComboBoxItem
                        {
                            Tag = dw.Key
                        };
                        sp = new StackPanel
                        {
                            Orientation = Orientation.Vertical
                        };
                        sp.Children.Add(new TextBlock
                        {
                            Text = $@"Тираж №{dw.Key}", // Номер тиража
                            FontWeight = FontWeights.Regular,
                            FontFamily = new FontFamily("Roboto"),
                            FontSize = 19, TextWrapping = TextWrapping.NoWrap
                        });
                        sp.Children.Add(new TextBlock
                        {
                            Text = $@"{dw.Value.ToShortDateString()}", // Дата тиража
                            FontWeight = FontWeights.Regular,
                            FontFamily = new FontFamily("Roboto"),
                            FontSize = 19,
                            TextWrapping = TextWrapping.NoWrap
                        });
                        cb1.Content = sp;
                        DrawsCombo.Items.Add(cb1);
                    }
                }
            }
            // Subscribed only after the initial selection, so setting index 0 above does not clear
            // the auto-bet flag; the restore step below runs later and can clear it by selecting
            // another draw.
            DrawsCombo.SelectionChanged += ComboBoxChanged;
            #endregion

            #region Подтягиваем прошлую комбинацию и ставку
            // A saved combination has the form "n#n#...$m#m", with main-field numbers before '$'
            // and second-field numbers after it, for example "3#11#20#28#35$2".
            if (LotteryCurrentGame.Game == NormeVoGame.Loto5x36 && !string.IsNullOrEmpty(LotteryCurrentGame.Combination))
            {
                string gameCombination = LotteryCurrentGame.Combination;
                // Assumes the '$' separator is present; splited[1] is read unconditionally.
                string[] splited = gameCombination.Split('$');

                string s1 = splited[0];
                foreach (string i in s1.Split('#'))
                {
                    if (int.TryParse(i, out int t))
                    {
                        // Checking a box here raises Checked, so CBChecked and AllowClick run for
                        // each restored number.
                        checkBoxes1[t - 1].IsChecked = true;
                    }
                }

                string s2 = splited[1];
                foreach (string i in s2.Split('#'))
                {
                    if (int.TryParse(i, out int t))
                    {
                        checkBoxes2[t - 1].IsChecked = true;
                    }
                }

                // Restores the stepper positions by finding the saved values in the option arrays;
                // a value not found leaves the index at 0.
                for (int i = 0; i < LotteryDraws.Loto5x36Draw.MultipleDraws.Count(); i++)
                {
                    if (LotteryDraws.Loto5x36Draw.MultipleDraws[i] == LotteryCurrentGame.DrawsCount)
                    {
                        multipleDrawIndex = i;
                        MultipleDrawTxt.Text = LotteryDraws.Loto5x36Draw.MultipleDraws[multipleDrawIndex].ToString();
                    }
                }

                for (int i = 0; i < LotteryDraws.Loto5x36Draw.Multiplier.Count(); i++)
                {
                    if (LotteryDraws.Loto5x36Draw.Multiplier[i] == LotteryCurrentGame.Multiplier)
                    {
                        multiplierIndex = i;
                        MultipleDrawTxt.Text = LotteryDraws.Loto5x36Draw.Multiplier[multiplierIndex].ToString();
                    }
                }

                foreach (ComboBoxItem i in DrawsCombo.Items)
                {
                    if (i.Tag.ToString() == LotteryCurrentGame.DrawNumber.ToString())
                    {
                        DrawsCombo.SelectedIndex = DrawsCombo.Items.IndexOf(i);
                        break;
                    }
                }
            }
            // Refreshes the jackpot text, the stepper button states, both stepper texts and the
            // cost from the restored state.
            GetSum();
            #endregion
        }
        #endregion

        #region Variables
        /// <summary>
        /// Возвращает все поля первого игрового поля
        /// </summary>
        private CheckBox[] checkBoxes1;
        /// <summary>
        /// Возвращает все поля второго игрового поля
        /// </summary>
        private CheckBox[] checkBoxes2;

        /// <summary>
        /// Возвращает комбинацию, выбранную игроком
        /// </summary>
        public string Combination
        {
            // The draw count and multiplier returned through the out parameters are discarded;
            // only the combination string is returned.
            get
            {
                return GetCombination(out int drawsCount, out int multiplier);
            }
        }
        /// <summary>
        /// Суммарная стоимость билета
        /// </summary>
        private decimal combinationCost;
        /// <summary>
        /// Возвращает стоимость выбраной комбинации,
        /// включая умножение за тираж и множитель
        /// </summary>
        public decimal CombinationCost => combinationCost;

        /// <summary>
        /// Возвращает номер текущего тиража
        /// </summary>
        public long DrawNumber
        {
            get
            {
                // Reads the Tag of the selected item; the cast needs a boxed long in Tag and a
                // valid SelectedIndex.
                ComboBoxItem cb = (ComboBoxItem)DrawsCombo.Items[DrawsCombo.SelectedIndex];
                return (long)cb.Tag;
            }
        }

        /// <summary>
        /// Indices into LotteryDraws.Loto5x36Draw.MultipleDraws and Multiplier; the steppers keep
        /// them between 0 and the array length minus one.
        /// </summary>
        private int multipleDrawIndex;
        private int multiplierIndex;
        /// <summary>
        /// Возвращает множитель
        /// </summary>
        public int Multiplier => LotteryDraws.Loto5x36Draw.Multiplier[multiplierIndex];
        /// <summary>
        /// Возвращает количество тиражей
        /// </summary>
        public int DrawsCount => LotteryDraws.Loto5x36Draw.MultipleDraws[multipleDrawIndex];
        #endregion

        #region Events (UI Model)
        /// <summary>
        /// Событие, отвечающее за перемещение между страницами
        /// </summary>
        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        /// <summary>
        /// Событие, отвечающее за перемещение между страницами
        /// (Не используется)
        /// </summary>
        public event Action<ControlButton> OnControlButtonClick;
        /// <summary>
        /// Событие, используемое для работы
        /// со сгенерированными элементами
        /// </summary>
        public event Action<GUIElement> OnUIElementClick;
        #endregion

        #region Functions (Click and Button)
        /// <summary>
        /// Событие ControlButtonClick
        /// </summary>
        /// <param name="cb">Тип кнопки события</param>
        private void ControlButtonClick(NormeVoControlButton cb)
        {
            // Raising the event with no subscriber does nothing.
            if (onControlButtonClick != null)
            {
                onControlButtonClick(cb);
            }
        }
        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Next fires only when the cost is positive and within the ticket limit, a combination
            // string exists, and both the draw count and multiplier are positive.
            if ( // Проверка, чтоб все параметры были выбраны
                CombinationCost > 0 && CombinationCost <= (decimal)NormeVoLimit.MaxTicketSum &&
                !string.IsNullOrEmpty(Combination) &&
                DrawsCount > 0 && Multiplier > 0
                )
            {
                ControlButtonClick(NormeVoControlButton.Next);
            }
        }
        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Back);
        }
        /// <summary>
        /// Переключение выбранного тиража приводит к сбросу флага
        /// случайной генерации комбинации
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any change of draw marks the bet as not randomly generated.
            LotteryCurrentGame.AutoBet = false;
        }
        /// <summary>
        /// Сбрасывает состояние игрового поля
        /// </summary>
        /// <param name="onlyFields">Нужно ли чистить только номера, без ставки</param>
        private void Clean(bool onlyFields = false)
        {
            // With onlyFields set, the draw count and multiplier are kept and only the numbers are
            // cleared.
            if (!onlyFields)
            {
                multipleDrawIndex = 0;
                MultipleDrawTxt.Text = LotteryDraws.Loto5x36Draw.MultipleDraws[multipleDrawIndex].ToString();
                multiplierIndex = 0;
                MultiplierTxt.Text = LotteryDraws.Loto5x36Draw.Multiplier[multiplierIndex].ToString();
            }
            // Each uncheck raises Unchecked, which runs GetSum once per cleared box before the
            // final GetSum below.
            foreach (CheckBox cb in checkBoxes1)
            {
                cb.IsChecked = false;
            }
            foreach (CheckBox cb in checkBoxes2)
            {
                cb.IsChecked = false;
            }
            GetSum();
        }
        /// <summary>
        /// Возвращает комбинацию, выбранную игроком,
        /// а также множитель и количество тиражей
        /// </summary>
        /// <param name="drawsCount">Количество тиражей</param>
        /// <param name="multiplier">Множитель</param>
        /// <returns></returns>
        private string GetCombination(out int drawsCount, out int multiplier)
        {
            // The counts are computed but not returned; only the string and the two out values
            // leave the method.
            string result, tmp1, tmp2;
            int count1;
            int count2;
            try
            {
                drawsCount = LotteryDraws.Loto5x36Draw.MultipleDraws[multipleDrawIndex];
                multiplier = LotteryDraws.Loto5x36Draw.Multiplier[multiplierIndex];

                result = string.Empty;
                count1 = 0;
                // Numbers are taken from each checkbox's Content in array order, so the output is
                // ascending when the boxes are ordered 1 to 36.
                foreach (CheckBox cb in checkBoxes1)
                {
                    if (cb.IsChecked.GetValueOrDefault() && cb.IsChecked.HasValue)
                    {
                        result += $@"#{cb.Content}";
                        count1++;
                    }
                }

                tmp2 = string.Empty;
                count2 = 0;
                foreach (CheckBox cb in checkBoxes2)
                {
                    if (cb.IsChecked.GetValueOrDefault() && cb.IsChecked.HasValue)
                    {
                        tmp2 += $@"#{cb.Content}";
                        count2++;
                    }
                }

                tmp1 = result.TrimStart('#');
                // Joins the fields with '$', for example main boxes 4, 9, 15, 22, 30 and second
                // box 3 give "4#9#15#22#30$3"; with nothing checked the result is just "$".
                result = $@"{tmp1}${tmp2.TrimStart('#')}";
            }
            catch
            {
                // Any failure, such as an index out of range, yields zero for both out values and
                // an empty string.
                drawsCount = multiplier = 0;
                result = string.Empty;
            }
            return result;
        }
        private void GetSum()
        {
            // The jackpot is shown only when exactly one positive value is present; it is
            // formatted with thousands separators and a ruble sign.
            if (LotteryDraws.Loto5x36Draw.Jackpot.Length == 1 && LotteryDraws.Loto5x36Draw.Jackpot[0] > 0)
            {
                JackpotTxt.Text = $"Суперприз\n{LotteryDraws.Loto5x36Draw.Jackpot[0]:N0} Р";
            }
            else
            {
                JackpotTxt.Text = string.Empty;
            }
            // Starts from the "not ready" state: sum and warning hidden, Next dimmed; only a valid
            // cost below brings them back.
            SumPnl.Visibility =
            WarningTxt.Visibility = Visibility.Hidden;
            NextBtn.Opacity = 0.6;

            // A stepper button is dimmed to 0.6 opacity at its end of the option range to show it
            // has no effect there.
            if (multipleDrawIndex == 0)
            {
                MultipleDrawMinusBtn.Opacity = 0.6;
            }
            else
            {
                MultipleDrawMinusBtn.Opacity = 1;
            }

            if (multipleDrawIndex == LotteryDraws.Loto5x36Draw.MultipleDraws.Length - 1)
            {
                MultipleDrawPlusBtn.Opacity = 0.6;
            }
            else
            {
                MultipleDrawPlusBtn.Opacity = 1;
            }

            if (multiplierIndex == 0)
            {
                MultiplierMinusBtn.Opacity = 0.6;
            }
            else
            {
                MultiplierMinusBtn.Opacity = 1;
            }

            if (multiplierIndex == LotteryDraws.Loto5x36Draw.Multiplier.Length - 1)
            {
                MultiplierPlusBtn.Opacity = 0.6;
            }
            else
            {
                MultiplierPlusBtn.Opacity = 1;
            }

            MultiplierTxt.Text = LotteryDraws.Loto5x36Draw.Multiplier[multiplierIndex].ToString();
            MultipleDrawTxt.Text = LotteryDraws.Loto5x36Draw.MultipleDraws[multipleDrawIndex].ToString();

            combinationCost = 0;

            // Counts checked boxes in each field; a box with IsChecked null is not counted.
            int count1 = checkBoxes1.Where(x => x.IsChecked.GetValueOrDefault() && x.IsChecked.HasValue).Count();
            int count2 = checkBoxes2.Where(x => x.IsChecked.GetValueOrDefault() && x.IsChecked.HasValue).Count();

            // Below the minimum in either field the cost stays 0, so the sum stays hidden and Next
            // stays dimmed.
            if (count1 < LotteryDraws.Loto5x36Draw.MinCombinationLength1 ||
                count2 < LotteryDraws.Loto5x36Draw.MinCombinationLength2)
            {
                return;
            }
            // Number of ways to choose the minimum count from the checked numbers, n! / ((n - k)!
            // k!); with k = 5 and 7 numbers checked this is 5040 / (2 × 120) = 21.
            long count1Combination = 
                LotteryMath.Factorial(count1) / (LotteryMath.Factorial(count1 - LotteryDraws.Loto5x36Draw.MinCombinationLength1) * LotteryMath.Factorial(LotteryDraws.Loto5x36Draw.MinCombinationLength1));
            long count2Combination =
                LotteryMath.Factorial(count2) / (LotteryMath.Factorial(count2 - LotteryDraws.Loto5x36Draw.MinCombinationLength2) * LotteryMath.Factorial(LotteryDraws.Loto5x36Draw.MinCombinationLength2));

            // Total price = field-1 combinations × field-2 combinations × draws × multiplier ×
            // minimum price; for example 21 × 2 × 3 draws × 1 × price gives 126 times the price.
            combinationCost = (decimal)
                (
                count1Combination * count2Combination * LotteryDraws.Loto5x36Draw.MultipleDraws[multipleDrawIndex] * LotteryDraws.Loto5x36Draw.Multiplier[multiplierIndex]
                ) * LotteryDraws.Loto5x36Draw.MinPrice;

            // A cost above the ticket limit is still stored in combinationCost but not displayed,
            // and Next stays dimmed.
            if (combinationCost > 0 && combinationCost <= NormeVoLimit.MaxTicketSum)
            {
                SumTxt.Text = $@"{combinationCost:N0} Р";
                SumPnl.Visibility = Visibility.Visible;
                NextBtn.Opacity = 1;
            }
        }
        /// <summary>
        /// Проверяет, возможно ли совершение следующих телодвижений
        /// (при необходимости выводит сообщение при невозможности)
        /// </summary>
        /// <param name="clickType">Тип проверки</param>
        /// <returns></returns>
        private bool AllowClick(LotteryClickType clickType)
        {
            try
            {
                // For Field clicks this runs inside the Checked handler, so the count already
                // includes the box just checked.
                int count1 = checkBoxes1.Where(x => x.IsChecked.GetValueOrDefault() && x.IsChecked.HasValue).Count();
                int count2 = checkBoxes2.Where(x => x.IsChecked.GetValueOrDefault() && x.IsChecked.HasValue).Count();
                // Counts below the minimum are raised to it so the factorial formula below never
                // gets a negative argument and an incomplete pick is priced as the minimum ticket.
                if (count1 < LotteryDraws.Loto5x36Draw.MinCombinationLength1)
                {
                    count1 = LotteryDraws.Loto5x36Draw.MinCombinationLength1;
                }
                if (count2 < LotteryDraws.Loto5x36Draw.MinCombinationLength2)
                {
                    count2 = LotteryDraws.Loto5x36Draw.MinCombinationLength2;
                }
                // Exceeding a field's maximum shows a warning animation and refuses the action;
                // CBChecked then unchecks the box.
                if (count1 > LotteryDraws.Loto5x36Draw.MaxCombinationLength1 ||
                    count2 > LotteryDraws.Loto5x36Draw.MaxCombinationLength2)
                {
                    WarningTxt.Text = $"Выбрано масимально допустимое{Environment.NewLine}количество чисел";
                    ((Storyboard)FindResource("Warning")).Begin(WarningTxt);
                    return false;
                }

                // Simulates the requested step on copies of the indices so the prospective cost
                // can be checked before the real index changes.
                int tmpDrawIndex = multipleDrawIndex,
                    tmpMulIndex = multiplierIndex;
                switch (clickType)
                {
                    case LotteryClickType.MultipleDraw:
                        {
                            tmpDrawIndex++;
                        }
                        break;
                    case LotteryClickType.Multiplier:
                        {
                            tmpMulIndex++;
                        }
                        break;
                    case LotteryClickType.Field:
                    default:
                        break;
                }
                // A step past the last draw-count or multiplier option is refused without a
                // warning.
                if (tmpDrawIndex >= LotteryDraws.Loto5x36Draw.MultipleDraws.Count() ||
                    tmpMulIndex >= LotteryDraws.Loto5x36Draw.Multiplier.Count())
                {
                    return false;
                }

                // Same combination count as GetSum, but computed on the clamped counts and the
                // prospective indices.
                long count1Combination =
                LotteryMath.Factorial(count1) / (LotteryMath.Factorial(count1 - LotteryDraws.Loto5x36Draw.MinCombinationLength1) * LotteryMath.Factorial(LotteryDraws.Loto5x36Draw.MinCombinationLength1));
                long count2Combination =
                    LotteryMath.Factorial(count2) / (LotteryMath.Factorial(count2 - LotteryDraws.Loto5x36Draw.MinCombinationLength2) * LotteryMath.Factorial(LotteryDraws.Loto5x36Draw.MinCombinationLength2));

                decimal tmpSum = (decimal)
                (
                count1Combination * count2Combination * LotteryDraws.Loto5x36Draw.MultipleDraws[tmpDrawIndex] * LotteryDraws.Loto5x36Draw.Multiplier[tmpMulIndex]
                ) * LotteryDraws.Loto5x36Draw.MinPrice;

                // Refuses any step whose resulting cost would exceed the ticket limit, and shows
                // the limit in the warning text.
                if (tmpSum > NormeVoLimit.MaxTicketSum)
                {
                    WarningTxt.Text = $"Сумма билета{Environment.NewLine}" +
                        $"не может превышать{string.Format("{0:N0}р", (decimal)NormeVoLimit.MaxTicketSum)}";
                    ((Storyboard)FindResource("Warning")).Begin(WarningTxt);
                    return false;
                }
                // An accepted manual change means the bet is no longer the randomly generated one.
                LotteryCurrentGame.AutoBet = false;
                return true;
            }
            catch (Exception)
            {
                // Any exception, such as a missing Warning storyboard, is treated as a refused
                // click.
                return false;
            }
        }
        #endregion

        #region Functions (Buttons)
        /// <summary>
        /// Срабатывает при нажатии на кнопку "Очистить"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Clean_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Clean();
        }
        /// <summary>
        /// Рандомная генерация комбинации
        /// </summary>
        public void RandomizeCombination()
        {
            // Clears only the numbers, so the current draw count and multiplier are kept for the
            // new random pick.
            Clean(true);
            Random r = new Random();

            List<int> indexes = new List<int>();
            // Picks distinct random indices until the field holds exactly the minimum count; this
            // needs MinCombinationLength1 ≤ FieldSize1, or the loop cannot end.
            while (indexes.Count < LotteryDraws.Loto5x36Draw.MinCombinationLength1)
            {
                // Next's upper bound is exclusive, so indices run from 0 to FieldSize1 - 1 and
                // must fit inside checkBoxes1.
                int rInt = r.Next(0, LotteryDraws.Loto5x36Draw.FieldSize1);
                if (!indexes.Contains(rInt))
                {
                    indexes.Add(rInt);
                    checkBoxes1[rInt].IsChecked = true;
                }
            }
            indexes.Clear();
            while (indexes.Count < LotteryDraws.Loto5x36Draw.MinCombinationLength2)
            {
                int rInt = r.Next(0, LotteryDraws.Loto5x36Draw.FieldSize2);
                if (!indexes.Contains(rInt))
                {
                    indexes.Add(rInt);
                    checkBoxes2[rInt].IsChecked = true;
                }
            }
            // ВНИМАНИЕ! Флаг случайной генерации
            // сбрасывается в AllowClick()
            LotteryCurrentGame.AutoBet = true;
            // The flag is set after the boxes are checked because each Checked event runs
            // AllowClick, which clears it; setting it earlier would be undone.
            GetSum();
        }
        /// <summary>
        /// Срабатывает при нажатии на кнопку "Случайно"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Random_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RandomizeCombination();
        }
        #endregion

        #region Functions (Single Game)
        /// <summary>
        /// Срабатывает при <see cref="CheckBox.Checked"/>
        /// </summary>
        /// <param name="sender">checkBox</param>
        /// <param name="e"></param>
        private void CBChecked(object sender, RoutedEventArgs e)
        {
            // Reverting the box raises Unchecked, so GetSum runs there as well as on the next
            // line.
            if (!AllowClick(LotteryClickType.Field))
            {
                ((CheckBox)sender).IsChecked = false;
            }
            GetSum();
        }
        /// <summary>
        /// Срабатывает при <see cref="CheckBox.Unchecked"/>
        /// </summary>
        /// <param name="sender">checkBox</param>
        /// <param name="e"></param>
        private void CBUnChecked(object sender, RoutedEventArgs e)
        {
            // Removing a number can only lower the cost, so no AllowClick check is needed.
            GetSum();
        }
        private void MultipleDrawMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Stepping down lowers the cost, so only the lower bound is checked.
            if (multipleDrawIndex > 0)
            {
                multipleDrawIndex--;
                GetSum();
            }
        }
        private void MultipleDrawPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // AllowClick refuses the step at the last option or when the higher cost would pass
            // the ticket limit.
            if (AllowClick(LotteryClickType.MultipleDraw))
            {
                multipleDrawIndex++;
                GetSum();
            }
        }
        private void MultiplierMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same as the draw-count minus button: only the lower bound is enforced.
            if (multiplierIndex > 0)
            {
                multiplierIndex--;
                GetSum();
            }
        }
        private void MultiplierPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Increments only after AllowClick has checked the range and the prospective cost.
            if (AllowClick(LotteryClickType.Multiplier))
            {
                multiplierIndex++;
                GetSum();
            }
        }
        #endregion
    }
}
