/*
 * Lets a player pick cards for the Joker draw on a grid of 52 check boxes, step the draw count and
 * multiplier through the values in LotteryDraws.JokerDraw, and see the ticket price. Checking a
 * box or raising an option first goes through AllowClick, which refuses steps that would pass
 * MaxCombinationLength or NormeVoLimit.MaxTicketSum. Every accepted change ends in GetSum, which
 * redraws the card panel, button states and price. The cards list holds checked boxes in the order
 * they were checked and is the source of the combination string. The host is told about navigation
 * through onControlButtonClick, and the constructor can restore an earlier pick from
 * LotteryCurrentGame.
 */
using GUIModel.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ui.advert.NormeVo.Controls.Windows;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.advert.NormeVo
{
    /// <summary>
    /// Логика взаимодействия для Joker.xaml
    /// </summary>
    public partial class Joker : Page, ILotteryPage
    {
        /// <summary>
        /// Raised by ControlButtonClick for every button this page reports; nothing happens when no
        /// handler is attached.
        /// </summary>
        public event Action<BellaTro.Enums.NormeVoControlButton> onControlButtonClick;
        /// <summary>
        /// Holds the sound chosen by PlaySound so a handler of the PlaySound button can read which
        /// sound to play.
        /// </summary>
        public ui.advert.NormeVo.Helpers.LotterySound Sound { get; private set; }
        public ui.advert.NormeVo.Controls.Windows.InfoDialog InfoDlg { get; set; }

        /// <summary>
        /// All 52 boxes in the order cb_1 to cb_52, so a card number n sits at index n - 1.
        /// </summary>
        private CheckBox[] checkBoxes;
        /// <summary>
        /// Ticket price worked out by GetSum; zero whenever fewer than MinCombinationLength boxes
        /// are checked.
        /// </summary>
        private decimal combinationCost;
        /// <summary>
        /// Index into JokerDraw.MultipleDraws, kept between 0 and the array's last index by the
        /// plus and minus handlers.
        /// </summary>
        private int multipleDrawIndex;
        /// <summary>
        /// Index into JokerDraw.Multiplier, bounded the same way as multipleDrawIndex.
        /// </summary>
        private int multiplierIndex;
        /// <summary>
        /// Checked boxes in the order they were checked; GetCombination and the card panel in
        /// GetSum both read it.
        /// </summary>
        private List<CheckBox> cards;

        /// <summary>
        /// Stores the sound before raising the event, so the handler sees the new value when it
        /// runs.
        /// </summary>
        private void PlaySound(ui.advert.NormeVo.Helpers.LotterySound sound)
        {
            this.Sound = sound;
            this.ControlButtonClick(BellaTro.Enums.NormeVoControlButton.PlaySound);
        }

        public Joker()
        {
            InitializeComponent();
            LoteryImageLoader.SetImage(this.GameImg, "logos//Joker.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.LogoImg, "button//Logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.ExitImg, "button//Back.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.RandomImg, "button//Random.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(this.CleanImg, "button//Clean.png", Visibility.Visible, false);
            cards = new List<CheckBox>();
            this.combinationCost = 0m;
            this.multipleDrawIndex = this.multiplierIndex = 0;
            this.MultipleDrawTxt.Text = BellaTro.Static.LotteryDraws.JokerDraw.MultipleDraws[this.multipleDrawIndex].ToString();
            this.MultiplierTxt.Text = BellaTro.Static.LotteryDraws.JokerDraw.Multiplier[this.multiplierIndex].ToString();
            // Indexing by number - 1 below depends on this array staying in ascending order.
            this.checkBoxes = new CheckBox[] { this.cb_1, this.cb_2, this.cb_3, this.cb_4, this.cb_5, this.cb_6, this.cb_7, this.cb_8, this.cb_9, this.cb_10, this.cb_11, this.cb_12, this.cb_13, this.cb_14, this.cb_15, this.cb_16, this.cb_17, this.cb_18, this.cb_19, this.cb_20, this.cb_21, this.cb_22, this.cb_23, this.cb_24, this.cb_25, this.cb_26, this.cb_27, this.cb_28, this.cb_29, this.cb_30, this.cb_31, this.cb_32, this.cb_33, this.cb_34, this.cb_35, this.cb_36, this.cb_37, this.cb_38, this.cb_39, this.cb_40, this.cb_41, this.cb_42, this.cb_43, this.cb_44, this.cb_45, this.cb_46, this.cb_47, this.cb_48, this.cb_49, this.cb_50, this.cb_51, this.cb_52 };
            int num;
            int num2;
            int num3;
            // Restores an earlier pick only when the current game matches this code and a
            // combination string exists.
            if ((int)BellaTro.Static.LotteryCurrentGame.Game == 28102 && !string.IsNullOrEmpty(BellaTro.Static.LotteryCurrentGame.Combination))
            {
                // The combination is '#'-separated card numbers; parts that are not integers are
                // skipped.
                string[] array = BellaTro.Static.LotteryCurrentGame.Combination.Split(new char[] { '#' });
                for (int i = 0; i < array.Length; i++)
                {
                    string s = array[i];
                    if (int.TryParse(s, out num))
                    {
                        // Checking a box here raises its Checked event like a manual click.
                        this.checkBoxes[num - 1].IsChecked = new bool?(true);
                    }
                }
                // The search does not stop at a match, so the last equal entry wins; with no match
                // the index stays 0.
                for (num2 = 0; num2 < BellaTro.Static.LotteryDraws.JokerDraw.MultipleDraws.Count<int>(); num2++)
                {
                    if (BellaTro.Static.LotteryDraws.JokerDraw.MultipleDraws[num2] == BellaTro.Static.LotteryCurrentGame.DrawsCount)
                    {
                        this.multipleDrawIndex = num2;
                        this.MultipleDrawTxt.Text = BellaTro.Static.LotteryDraws.JokerDraw.MultipleDraws[this.multipleDrawIndex].ToString();
                    }
                }
                // Same search for the stored multiplier; GetSum at the end rewrites both option
                // texts from the indices.
                for (num3 = 0; num3 < BellaTro.Static.LotteryDraws.JokerDraw.Multiplier.Count<int>(); num3++)
                {
                    if (BellaTro.Static.LotteryDraws.JokerDraw.Multiplier[num3] == BellaTro.Static.LotteryCurrentGame.Multiplier)
                    {
                        this.multiplierIndex = num3;
                        this.MultipleDrawTxt.Text = BellaTro.Static.LotteryDraws.JokerDraw.Multiplier[this.multiplierIndex].ToString();
                    }
                }
            }
            // Fills draw number, jackpot, button states and price for the start state.
            this.GetSum();
        }

        /// <summary>
        /// Only the string part of GetCombination is used; the draw and multiplier outputs are
        /// dropped.
        /// </summary>
        public string Combination
        {
            get
            {
                int num;
                int num2;
                return this.GetCombination(out num, out num2);
            }
        }

        public decimal CombinationCost
        {
            get
            {
                return this.combinationCost;
            }
        }

        public long DrawNumber
        {
            get
            {
                return BellaTro.Static.LotteryDraws.JokerDraw.DrawNumber;
            }
        }

        public int Multiplier
        {
            get
            {
                return BellaTro.Static.LotteryDraws.JokerDraw.Multiplier[this.multiplierIndex];
            }
        }

        public int DrawsCount
        {
            get
            {
                return BellaTro.Static.LotteryDraws.JokerDraw.MultipleDraws[this.multipleDrawIndex];
            }
        }

        #region ILotteryPage Memebers
        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<ControlButton> OnControlButtonClick;
        public event Action<GUIElement> OnUIElementClick;

        /// <summary>
        /// Sends the button to onControlButtonClick subscribers; with none attached the call does
        /// nothing.
        /// </summary>
        private void ControlButtonClick(BellaTro.Enums.NormeVoControlButton cb)
        {
            if (this.onControlButtonClick != null)
            {
                this.onControlButtonClick(cb);
            }
        }

        #endregion

        #region Events
        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Next is only reported when the price is above zero and within MaxTicketSum, a
            // combination exists and both options are positive; otherwise the click is ignored.
            if (this.CombinationCost > 0m && this.CombinationCost <= BellaTro.Static.NormeVoLimit.MaxTicketSum && !string.IsNullOrEmpty(this.Combination) && this.DrawsCount > 0 && this.Multiplier > 0)
            {
                this.ControlButtonClick(BellaTro.Enums.NormeVoControlButton.Next);
            }
        }
        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ControlButtonClick(BellaTro.Enums.NormeVoControlButton.Back);
        }

        /// <summary>
        /// With onlyFields true the draw count and multiplier are kept, so a random pick keeps the
        /// chosen options.
        /// </summary>
        private void Clean(bool onlyFields = false)
        {
            if (!onlyFields)
            {
                this.multipleDrawIndex = 0;
                this.MultipleDrawTxt.Text = BellaTro.Static.LotteryDraws.JokerDraw.MultipleDraws[this.multipleDrawIndex].ToString();
                this.multiplierIndex = 0;
                this.MultiplierTxt.Text = BellaTro.Static.LotteryDraws.JokerDraw.Multiplier[this.multiplierIndex].ToString();
            }
            // Each box unchecked here raises its Unchecked event, so cards is emptied along with
            // the grid.
            foreach (CheckBox checkBox in 
                from x in this.checkBoxes
                where x.IsChecked.HasValue && x.IsChecked.Value
                select x)
            {
                checkBox.IsChecked = new bool?(false);
            }
            // Recomputes the price, which drops to zero now that no box is checked.
            this.GetSum();
        }
        /// <summary>
        /// Builds the combination from cards in pick order: boxes with tags 3, 17 and 40 give
        /// "#3#17#40", then the leading '#' is trimmed to "3#17#40".
        /// </summary>
        private string GetCombination(out int drawsCount, out int multiplier)
        {
            string result;
            try
            {
                drawsCount = BellaTro.Static.LotteryDraws.JokerDraw.MultipleDraws[this.multipleDrawIndex];
                multiplier = BellaTro.Static.LotteryDraws.JokerDraw.Multiplier[this.multiplierIndex];
                string text = string.Empty;
                foreach (CheckBox checkBox in this.cards)
                {
                    text = text + "#" + checkBox.Tag.ToString();
                }
                result = text.TrimStart(new char[]
				{
					'#'
				});
            }
            catch
            {
                // On any failure both outputs are zero and the string is empty, which
                // Next_MouseDown treats as no valid ticket.
                drawsCount = (multiplier = 0);
                result = string.Empty;
            }
            return result;
        }
        private void GetSum()
        {
            this.DrawNumberTxt.Text = string.Format("Тираж\n№{0}", BellaTro.Static.LotteryDraws.JokerDraw.DrawNumber);
            // The jackpot is shown only when exactly one positive value is given; otherwise the
            // text is cleared.
            if (BellaTro.Static.LotteryDraws.JokerDraw.Jackpot.Length == 1 && BellaTro.Static.LotteryDraws.JokerDraw.Jackpot[0] > 0m)
            {
                this.JackpotTxt.Text = string.Format("Суперприз\n{0:N0} Р", BellaTro.Static.LotteryDraws.JokerDraw.Jackpot[0]);
            }
            else
            {
                this.JackpotTxt.Text = string.Empty;
            }
            // Starts from the disabled look; the sum panel and full opacity for Next come back
            // only when the price check below passes.
            this.SumPnl.Visibility = (this.WarningTxt.Visibility = Visibility.Hidden);
            this.NextBtn.Opacity = 0.6;
            // An opacity of 0.6 marks a plus or minus button that is at the end of its range.
            if (this.multipleDrawIndex == 0)
            {
                this.MultipleDrawMinusBtn.Opacity = 0.6;
            }
            else
            {
                this.MultipleDrawMinusBtn.Opacity = 1.0;
            }
            if (this.multipleDrawIndex == BellaTro.Static.LotteryDraws.JokerDraw.MultipleDraws.Length - 1)
            {
                this.MultipleDrawPlusBtn.Opacity = 0.6;
            }
            else
            {
                this.MultipleDrawPlusBtn.Opacity = 1.0;
            }
            if (this.multiplierIndex == 0)
            {
                this.MultiplierMinusBtn.Opacity = 0.6;
            }
            else
            {
                this.MultiplierMinusBtn.Opacity = 1.0;
            }
            if (this.multiplierIndex == BellaTro.Static.LotteryDraws.JokerDraw.Multiplier.Length - 1)
            {
                this.MultiplierPlusBtn.Opacity = 0.6;
            }
            else
            {
                this.MultiplierPlusBtn.Opacity = 1.0;
            }
            this.MultiplierTxt.Text = BellaTro.Static.LotteryDraws.JokerDraw.Multiplier[this.multiplierIndex].ToString();
            this.MultipleDrawTxt.Text = BellaTro.Static.LotteryDraws.JokerDraw.MultipleDraws[this.multipleDrawIndex].ToString();
            // The card panel is rebuilt from scratch on every call, one button per entry in cards,
            // in pick order.
            this.CardsPnl.Children.Clear();
            foreach (CheckBox checkBox in this.cards)
            {
                int num = int.Parse(checkBox.Tag.ToString());
                System.Windows.Controls.Button button = new System.Windows.Controls.Button
                {
                    Content = checkBox.Content,
                    Tag = checkBox.Tag
                };
                // Cards tagged 1 to 26 are drawn in crimson; higher tags keep the default colour.
                if (num <= 26)
                {
                    button.Foreground = new SolidColorBrush(Colors.Crimson);
                }
                this.CardsPnl.Children.Add(button);
            }
            this.combinationCost = 0m;
            // The count comes from the grid, not from cards, so it matches what is shown as
            // checked.
            int num2 = (from x in this.checkBoxes
                        where x.IsChecked.HasValue && x.IsChecked.Value
                        select x).Count<CheckBox>();
            if (num2 < BellaTro.Static.LotteryDraws.JokerDraw.MinCombinationLength)
            {
                this.combinationCost = 0m;
                this.NextBtn.Opacity = 0.6;
                this.SumPnl.Visibility = Visibility.Hidden;
                return;
            }
            // Number of ways to choose MinCombinationLength cards from the checked ones: with 10
            // checked and a minimum of 9, 10! / (1! * 9!) = 10.
            long d = LotteryMath.Factorial(num2) / (LotteryMath.Factorial(num2 - BellaTro.Static.LotteryDraws.JokerDraw.MinCombinationLength) * LotteryMath.Factorial(BellaTro.Static.LotteryDraws.JokerDraw.MinCombinationLength));
            // Price is combinations × draws × multiplier × MinPrice; for example 10 combinations,
            // 2 draws, multiplier 3 and MinPrice 50 give 3000.
            this.combinationCost = (decimal)(d * BellaTro.Static.LotteryDraws.JokerDraw.MultipleDraws[this.multipleDrawIndex] * BellaTro.Static.LotteryDraws.JokerDraw.Multiplier[this.multiplierIndex]) * BellaTro.Static.LotteryDraws.JokerDraw.MinPrice;
            // A price above MaxTicketSum stays in combinationCost but is not shown, and Next stays
            // dimmed.
            if (this.combinationCost > 0m && this.combinationCost <= BellaTro.Static.NormeVoLimit.MaxTicketSum)
            {
                this.SumTxt.Text = string.Format("{0:N0} Р", this.combinationCost);
                this.SumPnl.Visibility = Visibility.Visible;
                this.NextBtn.Opacity = 1.0;
            }
        }
        /// <summary>
        /// Checks whether a click may go ahead by working out the price the ticket would have after
        /// it, without changing any state.
        /// </summary>
        private bool AllowClick(LotteryClickType clickType)
        {
            bool result;
            try
            {
                // For a field click this count already includes the box just checked, since
                // CBChecked adds it before calling here.
                int num = (from x in this.checkBoxes
                           where x.IsChecked.HasValue && x.IsChecked.Value
                           select x).Count<CheckBox>();
                // Raising the count to the minimum keeps the factorial below from getting a
                // negative argument and prices option clicks as at least one combination.
                if (num < BellaTro.Static.LotteryDraws.JokerDraw.MinCombinationLength)
                {
                    num = BellaTro.Static.LotteryDraws.JokerDraw.MinCombinationLength;
                }
                if (num > BellaTro.Static.LotteryDraws.JokerDraw.MaxCombinationLength)
                {
                    this.WarningTxt.Text = "Выбрано масимально допустимое" + Environment.NewLine + "количество чисел";
                    ((Storyboard)base.FindResource("Warning")).Begin(this.WarningTxt);
                    result = false;
                }
                else
                {
                    // Copies of the indices are moved one step for the option being raised, so the
                    // price is tested at the new value.
                    int num2 = this.multipleDrawIndex;
                    int num3 = this.multiplierIndex;
                    LotteryClickType lotteryClickType = clickType;
                    switch (lotteryClickType)
                    {
                        case LotteryClickType.MultipleDraw:
                            num2++;
                            break;
                        case LotteryClickType.Multiplier:
                            num3++;
                            break;
                    }
                    // A step past the end of either option array is refused without a warning.
                    if (num2 >= BellaTro.Static.LotteryDraws.JokerDraw.MultipleDraws.Count<int>())
                    {
                        result = false;
                    }
                    else
                    {
                        if (num3 >= BellaTro.Static.LotteryDraws.JokerDraw.Multiplier.Count<int>())
                        {
                            result = false;
                        }
                        else
                        {
                            // Same combination formula as GetSum, but with the prospective
                            // indices.
                            long num4 = (LotteryMath.Factorial(num) / (LotteryMath.Factorial(num - BellaTro.Static.LotteryDraws.JokerDraw.MinCombinationLength) * LotteryMath.Factorial(BellaTro.Static.LotteryDraws.JokerDraw.MinCombinationLength))) * BellaTro.Static.LotteryDraws.JokerDraw.MultipleDraws[num2] * BellaTro.Static.LotteryDraws.JokerDraw.Multiplier[num3];
                            if (((decimal)num4 * BellaTro.Static.LotteryDraws.JokerDraw.MinPrice) > BellaTro.Static.NormeVoLimit.MaxTicketSum)
                            {
                                this.WarningTxt.Text = "Сумма билета" + Environment.NewLine + "не может превышать" + string.Format("{0:N0}р", BellaTro.Static.NormeVoLimit.MaxTicketSum);
                                ((Storyboard)base.FindResource("Warning")).Begin(this.WarningTxt);
                                result = false;
                            }
                            else
                            {
                                // Any accepted manual change marks the ticket as no longer random.
                                BellaTro.Static.LotteryCurrentGame.AutoBet = false;
                                result = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception refuses the click.
                result = false;
            }
            return result;
        }
        #endregion
        #region Clicks
        private void Clean_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Clean(false);
        }
        /// <summary>
        /// Picks exactly MinCombinationLength distinct random indices from 0 to FieldSize - 1 and
        /// checks those boxes, keeping the current options.
        /// </summary>
        public void RandomizeCombination()
        {
            this.Clean(true);
            Random random = new Random();
            List<int> list = new List<int>();
            while (list.Count < BellaTro.Static.LotteryDraws.JokerDraw.MinCombinationLength)
            {
                int num = random.Next(0, BellaTro.Static.LotteryDraws.JokerDraw.FieldSize);
                // Repeated draws are discarded, so the loop runs until enough distinct numbers are
                // found.
                if (!list.Contains(num))
                {
                    list.Add(num);
                    this.checkBoxes[num].IsChecked = new bool?(true);
                }
            }
            // Set after all boxes are checked; a later manual change that passes AllowClick sets
            // it back to false.
            BellaTro.Static.LotteryCurrentGame.AutoBet = true;
            this.GetSum();
        }
        private void Random_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.RandomizeCombination();
        }
        private void CBChecked(object sender, RoutedEventArgs e)
        {
            // The box is added before the check so AllowClick counts it; if refused, unchecking
            // raises Unchecked, which is where it leaves cards.
            this.cards.Add((CheckBox)sender);
            if (!this.AllowClick(LotteryClickType.Field))
            {
                ((CheckBox)sender).IsChecked = new bool?(false);
            }
            this.GetSum();
        }
        private void CBUnChecked(object sender, RoutedEventArgs e)
        {
            this.cards.Remove((CheckBox)sender);
            this.GetSum();
        }
        /// <summary>
        /// Lowering an option can only lower the price, so no AllowClick check is needed, only the
        /// lower bound.
        /// </summary>
        private void MultipleDrawMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.multipleDrawIndex > 0)
            {
                this.multipleDrawIndex--;
                this.GetSum();
            }
        }
        private void MultipleDrawPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // AllowClick tests both the upper bound of the index and the resulting price before
            // the increment.
            if (this.AllowClick(LotteryClickType.MultipleDraw))
            {
                this.multipleDrawIndex++;
                this.GetSum();
            }
        }
        private void MultiplierMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.multiplierIndex > 0)
            {
                this.multiplierIndex--;
                this.GetSum();
            }
        }
        private void MultiplierPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.AllowClick(LotteryClickType.Multiplier))
            {
                this.multiplierIndex++;
                this.GetSum();
            }
        }
        private void InfoBtn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The dialog is kept in InfoDlg; ShowDialog blocks until it is closed.
            this.InfoDlg = new ui.advert.NormeVo.Controls.Windows.InfoDialog("Правила игры", "Как купить билет. \r\nВыберите девять или более карт. Это можно сделать вручную или автоматически.\r\n\r\nКакие опции использовать. \r\n«Множитель» увеличивает ваш выигрыш (максимум — в 100 раз). Также вы можете выбрать, в скольких розыгрышах участвует билет (максимум — 100 тиражей).\r\n\r\nЧто можно выиграть. \r\nУгадав 9 карт, вы получите суперприз. Кроме того, в лотерее предусмотрены еще 5 категорий с фиксированными выигрышами.\r\n\r\nЗачем участвовать. \r\nЛотерея с карточным розыгрышем, большими шансами на победу и крупными призами.");
            this.InfoDlg.ShowDialog();
        }
        #endregion
    }
}
