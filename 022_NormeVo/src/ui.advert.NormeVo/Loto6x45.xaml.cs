/*
 * Runs a lottery ticket-entry page where the player ticks numbers on 45 checkboxes, picks a draw
 * from a combo box, and steps a draws count and a multiplier through the option arrays in
 * LotteryDraws.Loto6x45Draw. Every change ends in GetSum, which recomputes the ticket cost as the
 * number of minimum-length combinations in the ticked numbers times draws count, multiplier and
 * base price, then refreshes labels and button opacity. Increases go through AllowClick first,
 * which refuses any step that would pass the maximum numbers or the ticket sum limit. The host
 * learns of actions only through onControlButtonClick, and the shared LotteryCurrentGame state is
 * read to restore a saved bet and written to mark whether the numbers were auto-picked.
 */
using GUIModel.Model;
using BellaTro.Draws;
using BellaTro.Enums;
using BellaTro.Static;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.advert.NormeVo
{
    /// <summary>
    /// Логика взаимодействия
    /// </summary>
    public partial class Loto6x45 : Page, ILotteryPage
    {
        /// <summary>
        /// Raised through ControlButtonClick for Next, Back and PlaySound, and is the only event
        /// the code here raises.
        /// </summary>
        public event Action<NormeVoControlButton> onControlButtonClick;

        /// <summary>
        /// Ordered so that index i holds the box for number i + 1; the restore, random-pick and
        /// combination-string code all rely on this mapping.
        /// </summary>
        private CheckBox[] checkBoxes;
        /// <summary>
        /// Kept current by GetSum and left at 0 whenever fewer than the minimum count of numbers
        /// are ticked.
        /// </summary>
        private decimal combinationCost;
        /// <summary>
        /// Both indexes point into the option arrays rather than holding values, so the minus and
        /// plus handlers and AllowClick can bound-check them against the array lengths.
        /// </summary>
        private int multipleDrawIndex;
        private int multiplierIndex;

        public LotterySound Sound { get; private set; }

        /// <summary>
        /// The sound is stored before the event fires so the listener can read it back from the
        /// Sound property while handling PlaySound.
        /// </summary>
        private void PlaySound(LotterySound sound)
        {
            this.Sound = sound;
            this.ControlButtonClick(NormeVoControlButton.PlaySound);
        }

        public Loto6x45()
        {
            InitializeComponent();
            LoteryImageLoader.SetImage(GameImg, "logos//Loto6x45.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(LogoImg, "button//Logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(ExitImg, "button//Back.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(RandomImg, "button//Random.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(CleanImg, "button//Clean.png", Visibility.Visible, false);

            // Starting both indexes at 0 selects the first option of each array, which is also
            // what Clean(false) restores.
            combinationCost = 0;
            multipleDrawIndex = multiplierIndex = 0;

            MultipleDrawTxt.Text = LotteryDraws.Loto6x45Draw.MultipleDraws[multipleDrawIndex].ToString();
            MultiplierTxt.Text = LotteryDraws.Loto6x45Draw.Multiplier[multiplierIndex].ToString();

            checkBoxes = new CheckBox[]{ cb_1,cb_2,cb_3,cb_4,cb_5,cb_6,cb_7,cb_8,cb_9,cb_10,cb_11,cb_12,
                cb_13,cb_14,cb_15,cb_16,cb_17,cb_18,cb_19,cb_20,cb_21,cb_22,cb_23,cb_24,cb_25,cb_26,cb_27,
                cb_28,cb_29,cb_30,cb_31,cb_32,cb_33,cb_34,cb_35,cb_36,cb_37,cb_38,cb_39,cb_40,cb_41,cb_42,
                cb_43,cb_44,cb_45};

            // The current draw always becomes the first item, and its Tag holds the draw number
            // that DrawNumber later returns.
            ComboBoxItem cbi = new ComboBoxItem()
            {
                Tag = LotteryDraws.Loto6x45Draw.DrawNumber
            };
            StackPanel sp = new StackPanel()
            {
                Orientation = Orientation.Vertical
            };
            sp.Children.Add(new TextBlock()
            {
                Text = "Тираж №" + LotteryDraws.Loto6x45Draw.DrawNumber.ToString()
            });
            sp.Children.Add(new TextBlock()
            {
                Text = LotteryDraws.Loto6x45Draw.DrawTime.ToShortDateString()
            });
            cbi.Content = sp;
            DrawsCombo.Items.Add(cbi);
            DrawsCombo.SelectedIndex = 0;

            // Draws from OtherDraws are added after it, skipping any whose key already matches an
            // item's Tag as text, so the current draw is never listed twice.
            if (LotteryDraws.Loto6x45Draw.OtherDraws != null && LotteryDraws.Loto6x45Draw.OtherDraws.Count > 0)
            {
                foreach (KeyValuePair<long, DateTime> draw in LotteryDraws.Loto6x45Draw.OtherDraws)
                {
                    bool ok = true;
                    foreach (ComboBoxItem cbi2 in this.DrawsCombo.Items)
                    {
                        if (cbi2.Tag.ToString() == draw.Key.ToString())
                        {
                            ok = false;
                            break;
                        }
                    }
                    if (ok)
                    {
                        cbi = new ComboBoxItem() { Tag = draw.Key };
                        sp = new StackPanel() { Orientation = Orientation.Vertical };
                        sp.Children.Add(new TextBlock()
                        {
                            Text = "Тираж №" + draw.Key
                            ,
                            FontWeight = FontWeights.Regular
                            ,
                            FontFamily = new System.Windows.Media.FontFamily("Roboto")
                            ,
                            FontSize = 19
                            ,
                            TextWrapping = TextWrapping.NoWrap
                        });
                        sp.Children.Add(new TextBlock()
                        {
                            Text =  draw.Value.ToShortDateString()
                            ,
                            FontWeight = FontWeights.Regular
                            ,
                            FontFamily = new System.Windows.Media.FontFamily("Roboto")
                            ,
                            FontSize = 19
                            ,
                            TextWrapping = TextWrapping.NoWrap
                        });
                        cbi.Content = sp;
                        this.DrawsCombo.Items.Add(cbi);
                    }
                }
            }

            // Attached only after the list is filled and item 0 is selected, so building the list
            // does not clear AutoBet; selecting a different saved draw in the restore step below
            // does go through this handler.
            this.DrawsCombo.SelectionChanged += this.ComboBoxChanged;

            // A saved bet is restored only when it belongs to this game and has numbers. Its
            // Combination uses the same '#'-separated format that GetCombination produces, for
            // example "3#17#40".
            if ((int)LotteryCurrentGame.Game == (int)NormeVoGame.Loto6x45 && !string.IsNullOrEmpty(LotteryCurrentGame.Combination))
            {
                foreach (string n in LotteryCurrentGame.Combination.Split('#'))
                {
                    int number;
                    if (int.TryParse(n, out number))
                    {
                        // Saved numbers are 1-based and the array is 0-based, so number 17 ticks
                        // checkBoxes[16].
                        this.checkBoxes[number - 1].IsChecked = true;
                    }
                }
                // The loops do not break, so if a value occurs more than once in an option array
                // the last matching index wins.
                for (int i = 0; i < LotteryDraws.Loto6x45Draw.MultipleDraws.Count(); i++)
                {
                    if (LotteryDraws.Loto6x45Draw.MultipleDraws[i] == LotteryCurrentGame.DrawsCount)
                    {
                        this.multipleDrawIndex = i;
                        this.MultipleDrawTxt.Text = LotteryDraws.Loto6x45Draw.MultipleDraws[this.multipleDrawIndex].ToString();
                    }
                }

                for (int i = 0; i < LotteryDraws.Loto6x45Draw.Multiplier.Count(); i++)
                {
                    if (LotteryDraws.Loto6x45Draw.Multiplier[i] == LotteryCurrentGame.Multiplier)
                    {
                        this.multiplierIndex = i;
                        this.MultipleDrawTxt.Text = LotteryDraws.Loto6x45Draw.Multiplier[this.multiplierIndex].ToString();
                    }
                }

                foreach (ComboBoxItem combi in this.DrawsCombo.Items)
                {
                    if (combi.Tag.ToString() == LotteryCurrentGame.DrawNumber.ToString())
                    {
                        this.DrawsCombo.SelectedIndex = this.DrawsCombo.Items.IndexOf(combi);
                        break;
                    }
                }
            }

            // Runs last so the cost, labels and button states reflect the restored or default
            // selection.
            GetSum();
        }

        /// <summary>
        /// Reuses GetCombination and discards its draws count and multiplier outputs.
        /// </summary>
        public string Combination
        {
            get
            {
                int drawsCount;
                int multiplier;
                return this.GetCombination(out drawsCount, out multiplier);
            }
        }

        public decimal CombinationCost
        {
            get
            {
                return combinationCost;
            }
        }

        public long DrawNumber
        {
            get
            {
                // Reads the Tag of the selected item, which the constructor sets to a draw number
                // for every item it adds.
                ComboBoxItem combi = (ComboBoxItem)this.DrawsCombo.Items[this.DrawsCombo.SelectedIndex];
                return (long)combi.Tag;
            }
        }

        public int Multiplier
        {
            get
            {
                return LotteryDraws.Loto6x45Draw.Multiplier[multiplierIndex];
            }
        }

        public int DrawsCount
        {
            get
            {
                return LotteryDraws.Loto6x45Draw.MultipleDraws[multipleDrawIndex];
            }
        }

        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<ControlButton> OnControlButtonClick;
        public event Action<GUIElement> OnUIElementClick;

        /// <summary>
        /// Does nothing when no listener is attached.
        /// </summary>
        private void ControlButtonClick(NormeVoControlButton cb)
        {
            if (this.onControlButtonClick != null)
            {
                this.onControlButtonClick(cb);
            }
        }

        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Next's opacity is only a visual hint, so the same rules are checked again here
            // before the host is told to go on.
            if (this.CombinationCost > 0
                && this.CombinationCost <= NormeVoLimit.MaxTicketSum
                && !string.IsNullOrEmpty(this.Combination)
                && this.DrawsCount > 0
                && this.Multiplier > 0)
            {
                this.ControlButtonClick(NormeVoControlButton.Next);
            }
        }

        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ControlButtonClick(NormeVoControlButton.Back);
        }

        /// <summary>
        /// Any manual change of draw means the bet is no longer treated as auto-picked.
        /// </summary>
        private void ComboBoxChanged(object sender, SelectionChangedEventArgs e)
        {
            LotteryCurrentGame.AutoBet = false;
        }

        /// <summary>
        /// With onlyFields true the draws count and multiplier stay as chosen and only the numbers
        /// are cleared; GetSum then resets the cost to 0.
        /// </summary>
        private void Clean(bool onlyFields = false)
        {
            if (!onlyFields)
            {
                this.multipleDrawIndex = 0;
                this.MultipleDrawTxt.Text = LotteryDraws.Loto6x45Draw.MultipleDraws[this.multipleDrawIndex].ToString();
                this.multiplierIndex = 0;
                this.MultiplierTxt.Text = LotteryDraws.Loto6x45Draw.Multiplier[this.multiplierIndex].ToString();
            }
            foreach (CheckBox cb in checkBoxes)
            {
                cb.IsChecked = false;
            }
            GetSum();
        }

        /// <summary>
        /// Joins the ticked numbers in ascending order, taking each number from the checkbox's
        /// Content. On any exception it returns an empty string with both outputs set to 0.
        /// </summary>
        private string GetCombination(out int drawsCount, out int multiplier)
        {
            string result;
            int count;
            try
            {
                drawsCount = LotteryDraws.Loto6x45Draw.MultipleDraws[this.multipleDrawIndex];
                multiplier = LotteryDraws.Loto6x45Draw.Multiplier[this.multiplierIndex];
                result = string.Empty;
                count = 0;
                foreach (CheckBox cb in checkBoxes)
                {
                    // A box counts only when IsChecked is true; a null, indeterminate state counts
                    // as unticked.
                    if (cb.IsChecked.GetValueOrDefault() && cb.IsChecked.HasValue)
                    {
                        result += "#" + cb.Content.ToString();
                        count++;
                    }
                }
                // Each number is written with a leading '#', so the first one is stripped:
                // "#3#17#40" becomes "3#17#40", and with nothing ticked the result stays empty.
                result = result.TrimStart('#');
            }
            catch
            {
                drawsCount = multiplier = 0;
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Recomputes everything shown from the current field state, so every handler that changes
        /// numbers or indexes calls it afterward.
        /// </summary>
        private void GetSum()
        {
            // The jackpot label is filled only when there is exactly one jackpot value and it is
            // positive; otherwise it is cleared.
            if (LotteryDraws.Loto6x45Draw.Jackpot.Length == 1 && LotteryDraws.Loto6x45Draw.Jackpot[0] > 0)
            {
                JackpotTxt.Text = string.Format("Суперприз\n{0:N0} Р", LotteryDraws.Loto6x45Draw.Jackpot[0]);
            }
            else
            {
                JackpotTxt.Text = string.Empty;
            }


            // Starts from the refused state with the warning and sum hidden and Next dimmed; only
            // a valid cost below turns them back on.
            WarningTxt.Visibility = SumPnl.Visibility = Visibility.Hidden;
            NextBtn.Opacity = 0.6;

            // The minus and plus buttons are dimmed at opacity 0.6 at the ends of their arrays to
            // show that no further step is possible.
            if (multipleDrawIndex == 0)
            {
                MultipleDrawMinusBtn.Opacity = 0.6;
            }
            else
            {
                MultipleDrawMinusBtn.Opacity = 1;
            }
            if (multipleDrawIndex == LotteryDraws.Loto6x45Draw.MultipleDraws.Length - 1)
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
            if (multiplierIndex == LotteryDraws.Loto6x45Draw.Multiplier.Length - 1)
            {
                MultiplierPlusBtn.Opacity = 0.6;
            }
            else
            {
                MultiplierPlusBtn.Opacity = 1;
            }

            MultiplierTxt.Text = LotteryDraws.Loto6x45Draw.Multiplier[this.multiplierIndex].ToString();
            MultipleDrawTxt.Text = LotteryDraws.Loto6x45Draw.MultipleDraws[this.multipleDrawIndex].ToString();

            // Reset first so that returning early leaves a cost of 0, which Next_MouseDown treats
            // as not ready.
            this.combinationCost = 0;
            int count =
                this.checkBoxes.Where(x => x.IsChecked.GetValueOrDefault() && x.IsChecked.HasValue).Count();
            if (count < LotteryDraws.Loto6x45Draw.MinCombinationLength)
            {
                return;
            }
            // Counts the combinations of the minimum length within the ticked numbers, n! / ((n −
            // k)! · k!). With k = 6 and 8 ticked numbers this is 40320 / (2 · 720) = 28.
            long combination =
                LotteryMath.Factorial(count) / (LotteryMath.Factorial(count - LotteryDraws.Loto6x45Draw.MinCombinationLength) * LotteryMath.Factorial(LotteryDraws.Loto6x45Draw.MinCombinationLength));

            // Continuing that example with 2 draws, multiplier 1 and a base price of 100 gives 28
            // · 2 · 1 · 100 = 5600.
            this.combinationCost = combination
                                    *
                                    LotteryDraws.Loto6x45Draw.MultipleDraws[this.multipleDrawIndex]
                                    *
                                    LotteryDraws.Loto6x45Draw.Multiplier[this.multiplierIndex]
                                    *
                                    LotteryDraws.Loto6x45Draw.MinPrice;

            // A cost above MaxTicketSum is kept in the field but not shown, and Next stays dimmed.
            if (this.combinationCost > 0 && this.combinationCost <= NormeVoLimit.MaxTicketSum)
            {
                SumTxt.Text = string.Format("{0:N0} Р", this.combinationCost);
                SumPnl.Visibility = System.Windows.Visibility.Visible;
                NextBtn.Opacity = 1;
            }
        }

        /// <summary>
        /// Decides whether a pending change may stand by computing the cost the ticket would have
        /// after it, without changing any field. It returns false and plays the Warning storyboard
        /// when a limit is passed, and treats any exception as a refusal.
        /// </summary>
        private bool AllowClick(LotteryClickType clickType)
        {
            int checkboxChecked;
            int multipleDrawIndexTemp;
            int multiplierIndexTemp;
            long combination;
            try
            {
                // On a checkbox click the new box is already ticked when this runs, so it counts
                // toward the total.
                checkboxChecked = this.checkBoxes.Where(x => x.IsChecked.GetValueOrDefault() && x.IsChecked.HasValue).Count();
                // A count below the minimum is raised to it, so a step in draws or multiplier is
                // priced as if at least one full combination were ticked.
                if (checkboxChecked < LotteryDraws.Loto6x45Draw.MinCombinationLength)
                {
                    checkboxChecked = LotteryDraws.Loto6x45Draw.MinCombinationLength;
                }
                // Exceeding the maximum numbers is refused before any price is computed.
                if (checkboxChecked > LotteryDraws.Loto6x45Draw.MaxCombinationLength)
                {
                    this.WarningTxt.Text = "Выбрано масимально допустимое" + Environment.NewLine + "количество чисел";
                    ((Storyboard)this.FindResource("Warning")).Begin(this.WarningTxt);
                    return false;
                }

                // Copies are bumped instead of the fields, so a refused step leaves the page's
                // state unchanged.
                multipleDrawIndexTemp = this.multipleDrawIndex;
                multiplierIndexTemp = this.multiplierIndex;

                // For a field click both indexes stay as they are and only the changed number
                // count is priced.
                switch (clickType)
                {
                    case LotteryClickType.MultipleDraw:
                        multipleDrawIndexTemp++;
                        break;
                    case LotteryClickType.Multiplier:
                        multiplierIndexTemp++;
                        break;
                }

                // Stepping past the last option of either array is refused without a warning.
                if (multipleDrawIndexTemp >= LotteryDraws.Loto6x45Draw.MultipleDraws.Count()
                    ||
                    multiplierIndexTemp >= LotteryDraws.Loto6x45Draw.Multiplier.Count())
                {
                    return false;
                }

                combination =
                        LotteryMath.Factorial(checkboxChecked) / (LotteryMath.Factorial(checkboxChecked - LotteryDraws.Loto6x45Draw.MinCombinationLength) * LotteryMath.Factorial(LotteryDraws.Loto6x45Draw.MinCombinationLength));

                // Prices the would-be state with the same formula as GetSum and refuses it if the
                // result exceeds MaxTicketSum.
                if ((decimal)(combination
                                     *
                                     LotteryDraws.Loto6x45Draw.MultipleDraws[multipleDrawIndexTemp]
                                     *
                                     LotteryDraws.Loto6x45Draw.Multiplier[multiplierIndexTemp]
                                     *
                                     LotteryDraws.Loto6x45Draw.MinPrice
                                     ) > NormeVoLimit.MaxTicketSum)
                {
                    this.WarningTxt.Text = "Сумма билета" + Environment.NewLine + "не может превышать" + string.Format("{0:N0}р", NormeVoLimit.MaxTicketSum);
                    ((Storyboard)this.FindResource("Warning")).Begin(this.WarningTxt);

                    return false;
                }
                // An accepted change means the numbers are no longer purely auto-picked.
                LotteryCurrentGame.AutoBet = false;
                return true;
            }
            catch (Exception)
            {
                // Any failure while counting, pricing or starting the storyboard is treated as a
                // refused click.
                return false;
            }
        }

        private void Clean_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Clean();
        }

        /// <summary>
        /// Keeps the chosen draws count and multiplier and replaces only the numbers with a random
        /// set of the minimum length.
        /// </summary>
        public void RandomizeCombination()
        {
            this.Clean(true);

            Random numb = new Random();
            List<int> combination = new List<int>();
            // Draws indexes in [0, FieldSize) until enough distinct ones are collected; a repeated
            // index is simply drawn again.
            while (combination.Count < LotteryDraws.Loto6x45Draw.MinCombinationLength)
            {
                int numberNumb = numb.Next(0, LotteryDraws.Loto6x45Draw.FieldSize);
                if (!combination.Contains(numberNumb))
                {
                    combination.Add(numberNumb);
                    this.checkBoxes[numberNumb].IsChecked = true;
                }
            }
            // Set after the picks so the combination is marked as auto-picked.
            LotteryCurrentGame.AutoBet = true;
            GetSum();
        }

        private void Random_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.RandomizeCombination();
        }

        /// <summary>
        /// If AllowClick refuses, the box that was just ticked is unticked again; GetSum then runs
        /// in either case.
        /// </summary>
        private void CBChecked(object sender, RoutedEventArgs e)
        {
            if (!AllowClick(LotteryClickType.Field))
            {
                ((CheckBox)sender).IsChecked = false;
            }
            GetSum();
        }

        private void CBUnChecked(object sender, RoutedEventArgs e)
        {
            GetSum();
        }

        /// <summary>
        /// Lowering the draws count can only reduce the cost, so the only check needed is the lower
        /// bound.
        /// </summary>
        private void MultipleDrawMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.multipleDrawIndex > 0)
            {
                this.multipleDrawIndex--;
                this.GetSum();
            }
        }

        /// <summary>
        /// Raising the draws count goes through AllowClick, which checks the next index and the
        /// resulting price before the field is changed.
        /// </summary>
        private void MultipleDrawPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.AllowClick(LotteryClickType.MultipleDraw))
            {
                this.multipleDrawIndex++;
                this.GetSum();
            }
        }

        /// <summary>
        /// Lowering the multiplier can only reduce the cost, so only the lower bound is checked.
        /// </summary>
        private void MultiplierMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.multiplierIndex > 0)
            {
                this.multiplierIndex--;
                this.GetSum();
            }
        }

        /// <summary>
        /// Raising the multiplier is checked by AllowClick against the array length and the ticket
        /// sum limit before the index moves.
        /// </summary>
        private void MultiplierPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.AllowClick(LotteryClickType.Multiplier))
            {
                this.multiplierIndex++;
                this.GetSum();
            }
        }
    }
}
