/*
 * A WPF page for filling in a two-field ticket: 50 check boxes form the first field and 11 the
 * second. It also offers a draw picker, a stepper for the number of consecutive draws and a
 * stepper for the multiplier. The constructor builds the check box arrays and fills the draw list.
 * When the current game is this one, it restores the saved combination, stepper positions and
 * draw. Checking a box and pressing a plus button go through AllowClick, which previews the
 * resulting ticket cost and may refuse the change. Each change ends in GetSum, which recomputes
 * the cost and the button states. The host reads Combination, CombinationCost, DrawNumber,
 * Multiplier and DrawsCount, and hears about actions through onControlButtonClick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ui.advert.NormeVo.Helpers;
using BellaTro.Enums;
using System.Windows.Media;
using ui.Shared.Structs;
using System.Windows.Media.Animation;

namespace ui.advert.NormeVo
{
    /// <summary>
    /// MatchBall.xaml
    /// </summary>
    public partial class MatchBall : Page, ui.Shared.PageInterfaces.ILotteryPage
    {
        #region LotteryPage

        /// <summary>
        /// Raised by ControlButtonClick for Next, Back and PlaySound; this is the only event the
        /// page raises itself.
        /// </summary>
        public event Action<BellaTro.Enums.NormeVoControlButton> onControlButtonClick;

        public LotterySound Sound { get; private set; }

        /// <summary>
        /// Sound is assigned before the event is raised, so a handler reading Sound sees the new
        /// value.
        /// </summary>
        private void PlaySound(LotterySound sound)
        {
            Sound = sound;
            ControlButtonClick(NormeVoControlButton.PlaySound);
        }

        #endregion

        /// <summary>
        /// Position i holds the box for number i + 1; restoring a saved combination relies on this
        /// by checking index n - 1 for number n.
        /// </summary>
        CheckBox[] checkBoxes1;

        /// <summary>
        /// Same mapping as checkBoxes1, for the 11 numbers of the second field.
        /// </summary>
        CheckBox[] checkBoxes2;

        /// <summary>
        /// Written only by GetSum. It is 0 while either field is below its minimum count. Otherwise
        /// it holds the computed price even when that exceeds MaxTicketSum, so Next_MouseDown
        /// checks the limit again.
        /// </summary>
        decimal combinationCost;

        /// <summary>
        /// These are positions in the MultipleDraws and Multiplier arrays, not the values
        /// themselves; the public DrawsCount and Multiplier properties look the values up.
        /// </summary>
        int multipleDrawIndex;
        int multiplierIndex;

        public MatchBall()
        {
            InitializeComponent();

            // Loads the game logo and button images before any state is set up.
            LoteryImageLoader.SetImage(GameImg, "logos//MatchBall.png", Visibility.Visible, false);

            LoteryImageLoader.SetImage(LogoImg, "button//Logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(ExitImg, "button//Back.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(RandomImg, "button//Random.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(CleanImg, "button//Clean.png", Visibility.Visible, false);

            combinationCost = 0;

            // Both steppers start at the first entry of their value arrays.
            multipleDrawIndex = multiplierIndex = 0;

            MultipleDrawTxt.Text = BellaTro.Static.LotteryDraws.MatchBallDraw.MultipleDraws[multipleDrawIndex].ToString();
            MultiplierTxt.Text = BellaTro.Static.LotteryDraws.MatchBallDraw.Multiplier[multiplierIndex].ToString();

            // The order must follow the numbers, because GetCombination writes each box's Content
            // and restore and randomize address boxes by index.
            checkBoxes1 = new CheckBox[]
            {
                cb1_1, 
                cb1_2, 
                cb1_3, 
                cb1_4, 
                cb1_5,
                cb1_6, 
                cb1_7, 
                cb1_8, 
                cb1_9, 
                cb1_10,
                cb1_11,
                cb1_12,
                cb1_13,
                cb1_14,
                cb1_15,
                cb1_16,
                cb1_17,
                cb1_18,
                cb1_19,
                cb1_20,
                cb1_21,
                cb1_22,
                cb1_23,
                cb1_24,
                cb1_25,
                cb1_26,
                cb1_27,
                cb1_28,
                cb1_29,
                cb1_30,
                cb1_31,
                cb1_32,
                cb1_33,
                cb1_34,
                cb1_35,
                cb1_36,
                cb1_37,
                cb1_38,
                cb1_39,
                cb1_40,
                cb1_41,
                cb1_42,
                cb1_43,
                cb1_44,
                cb1_45,
                cb1_46,
                cb1_47,
                cb1_48,
                cb1_49,
                cb1_50, 
            };

            checkBoxes2 = new CheckBox[]
                {
                cb2_1, 
                cb2_2, 
                cb2_3, 
                cb2_4, 
                cb2_5,
                cb2_6, 
                cb2_7, 
                cb2_8, 
                cb2_9, 
                cb2_10,
                cb2_11
                };

            // текущий тираж
            ComboBoxItem item = new ComboBoxItem()
            {
                Tag = BellaTro.Static.LotteryDraws.MatchBallDraw.DrawNumber
            };

            // The first item is the current draw. Its Tag must be a boxed long, because DrawNumber
            // unboxes Tag with a cast to long.
            StackPanel pnl = new StackPanel()
            {
                Orientation = Orientation.Vertical
            };
            pnl.Children.Add(new TextBlock()
                             {
                                 Text = @"Тираж №" + BellaTro.Static.LotteryDraws.MatchBallDraw.DrawNumber.ToString()
                             });
            pnl.Children.Add(new TextBlock()
                             {
                                 Text =
                                     BellaTro.Static.LotteryDraws.MatchBallDraw.DrawTime.ToShortDateString()
                             });
            item.Content = pnl;
            DrawsCombo.Items.Add(item);
            DrawsCombo.SelectedIndex = 0;

            // Reset for each extra draw; stays true only when no existing item already carries
            // that draw number.
            bool notfound;

            // дополнительные тиражи
            if (BellaTro.Static.LotteryDraws.MatchBallDraw.OtherDraws != null &&
                BellaTro.Static.LotteryDraws.MatchBallDraw.OtherDraws.Count > 0)
            {
                // Tags are compared through ToString, so a key equal to the current draw number is
                // not listed twice even if the two are stored as different numeric types.
                foreach (var draw in BellaTro.Static.LotteryDraws.MatchBallDraw.OtherDraws)
                {
                    notfound = true;
                    foreach (ComboBoxItem cbi in DrawsCombo.Items)
                    {
                        if (cbi.Tag.ToString() == draw.Key.ToString())
                        {
                            notfound = false;
                            break;
                        }
                    }

                    if (notfound)
                    {
                        item = new ComboBoxItem()
                        {
                            Tag = draw.Key
                        };
                        pnl = new StackPanel()
                        {
                            Orientation = Orientation.Vertical
                        };

                        // Extra draws get explicit font settings, while the current-draw item uses
                        // the default text style.
                        pnl.Children.Add(new TextBlock()
                        {
                            Text = @"Тираж №" + draw.Key,
                            FontWeight = FontWeights.Regular,
                            FontFamily = new FontFamily("Roboto"),
                            FontSize = 19,
                            TextWrapping = TextWrapping.NoWrap
                        });
                        pnl.Children.Add(new TextBlock()
                        {
                            Text = draw.Value.ToShortDateString(),
                            FontWeight = FontWeights.Regular,
                            FontFamily = new FontFamily("Roboto"),
                            FontSize = 19,
                            TextWrapping = TextWrapping.NoWrap
                        });
                        item.Content = pnl;

                        DrawsCombo.Items.Add(item);
                    }
                }
            }

            // Attached after the list is built and index 0 is selected, so filling the list does
            // not clear AutoBet. A different selection made by the restore code below does raise
            // the handler.
            DrawsCombo.SelectionChanged += ComboBoxChanged;

            // Restores a saved ticket only when the current game is this one and a combination
            // string exists.
            if ((int)BellaTro.Static.LotteryCurrentGame.Game == (int)BellaTro.Enums.NormeVoGame.MatchBall && !string.IsNullOrEmpty(BellaTro.Static.LotteryCurrentGame.Combination))
            {
                int n;

                // The saved format is first-field numbers joined by '#', then '$', then the
                // second-field numbers. For example, "4#17$2" checks checkBoxes1[3],
                // checkBoxes1[16] and checkBoxes2[1].
                string[] field = BellaTro.Static.LotteryCurrentGame.Combination.Split('$');
                string field1 = field[0];

                foreach (var el in field1.Split('#'))
                {
                    // Tokens that do not parse as integers, such as the empty token of an empty
                    // field, are skipped.
                    if (int.TryParse(el, out n))
                    {
                        checkBoxes1[n - 1].IsChecked = true;
                    }
                }

                string field2 = field[1];

                int m;

                foreach (var el in field2.Split('#'))
                {
                    if (int.TryParse(el, out m))
                    {
                        checkBoxes2[m - 1].IsChecked = true;
                    }
                }

                // Finds the position whose value equals the saved draw count. If none matches, the
                // index stays 0; if several match, the last one wins.
                for (int i = 0; i < BellaTro.Static.LotteryDraws.MatchBallDraw.MultipleDraws.Count(); i++)
                {
                    if (BellaTro.Static.LotteryDraws.MatchBallDraw.MultipleDraws[i] == BellaTro.Static.LotteryCurrentGame.DrawsCount)
                    {
                        multipleDrawIndex = i;
                        MultipleDrawTxt.Text = BellaTro.Static.LotteryDraws.MatchBallDraw.MultipleDraws[multipleDrawIndex].ToString();
                    }
                }

                // Finds the position of the saved multiplier in the same way, keeping index 0 when
                // nothing matches.
                for (int i = 0; i < BellaTro.Static.LotteryDraws.MatchBallDraw.Multiplier.Count(); i++)
                {
                    if (BellaTro.Static.LotteryDraws.MatchBallDraw.Multiplier[i] == BellaTro.Static.LotteryCurrentGame.Multiplier)
                    {
                        multiplierIndex = i;
                        MultipleDrawTxt.Text = BellaTro.Static.LotteryDraws.MatchBallDraw.Multiplier[multiplierIndex].ToString();
                    }
                }

                // Selects the draw saved with the ticket, matching by the text form of the tag. If
                // it is not in the list, the current draw stays selected.
                foreach (ComboBoxItem cbitem in DrawsCombo.Items)
                {
                    if (cbitem.Tag.ToString() == BellaTro.Static.LotteryCurrentGame.DrawNumber.ToString())
                    {
                        DrawsCombo.SelectedIndex = DrawsCombo.Items.IndexOf(cbitem);
                        break;
                    }
                }

            }
            // Computes the initial cost, jackpot text and button opacities from whatever state the
            // constructor ended with.
            GetSum();
        }

        /// <summary>
        /// Built fresh from the check boxes on every read; the draw count and multiplier outputs
        /// are discarded here.
        /// </summary>
        public string Combination
        {
            get
            {
                int drawsCount, multiplier;
                return GetCombination(out drawsCount, out multiplier);
            }
        }

        public decimal CombinationCost
        {
            get { return combinationCost; }
        }

        /// <summary>
        /// Needs a selected item, since SelectedIndex of -1 would not index the list.
        /// </summary>
        public long DrawNumber
        {
            get
            {
                ComboBoxItem cbitem = (ComboBoxItem)DrawsCombo.Items[DrawsCombo.SelectedIndex];
                return (long)cbitem.Tag;
            }
        }

        public int Multiplier
        {
            get { return BellaTro.Static.LotteryDraws.MatchBallDraw.Multiplier[multiplierIndex]; }
        }

        public int DrawsCount
        {
            get { return BellaTro.Static.LotteryDraws.MatchBallDraw.MultipleDraws[multipleDrawIndex]; }
        }

        public event Action<NavigationBarButton> OnNavigationBarButtonClick;

        public event Action<ControlButton> OnControlButtonClick;

        public event Action<GUIModel.Model.GUIElement> OnUIElementClick;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void ControlButtonClick(NormeVoControlButton cb)
        {
            if (onControlButtonClick != null)
            {
                onControlButtonClick(cb);
            }
        }

        /// <summary>
        /// Repeats the conditions GetSum uses for brightening Next, so clicking a dimmed Next has
        /// no effect. GetCombination returns at least "$", so Combination is empty only after its
        /// catch branch.
        /// </summary>
        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (CombinationCost > 0 && CombinationCost <= BellaTro.Static.NormeVoLimit.MaxTicketSum && !string.IsNullOrEmpty(Combination) && DrawsCount > 0 && Multiplier > 0)
            {
                ControlButtonClick(NormeVoControlButton.Next);
            }
        }

        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ControlButtonClick(NormeVoControlButton.Back);
        }

        private void ComboBoxChanged(object sender, SelectionChangedEventArgs e)
        {
            BellaTro.Static.LotteryCurrentGame.AutoBet = false;
        }

        /// <summary>
        /// With onlyFields true, the steppers keep their positions and only the number selections
        /// are cleared; RandomizeCombination uses this.
        /// </summary>
        private void Clean(bool onlyFields = false)
        {

            if (!onlyFields)
            {
                multipleDrawIndex = 0;
                MultipleDrawTxt.Text = BellaTro.Static.LotteryDraws.MatchBallDraw.MultipleDraws[multipleDrawIndex].ToString();
                multiplierIndex = 0;
                MultiplierTxt.Text = BellaTro.Static.LotteryDraws.MatchBallDraw.Multiplier[multiplierIndex].ToString();
            }

            foreach (CheckBox item in checkBoxes1)
            {
                item.IsChecked = false;
            }

            foreach (CheckBox item in checkBoxes2)
            {
                item.IsChecked = false;
            }

            // Refreshes cost and button states after the reset, so the sum panel hides and Next
            // dims.
            GetSum();
        }

        /// <summary>
        /// Returns the ticket in the same '#' and '$' format the constructor parses, and passes out
        /// the selected draw count and multiplier.
        /// </summary>
        private string GetCombination(out int drawsCount, out int multiplier)
        {
            try
            {

                drawsCount = BellaTro.Static.LotteryDraws.MatchBallDraw.MultipleDraws[multipleDrawIndex];
                multiplier = BellaTro.Static.LotteryDraws.MatchBallDraw.Multiplier[multiplierIndex];

                string field1 = string.Empty;

                int counter1 = 0;
                foreach (CheckBox cb in checkBoxes1)
                {
                    // Numbers are taken from each box's Content, not its array position. Checked 3
                    // and 17 in the first field and 2 in the second give "#3#17" and "#2", which
                    // become "3#17$2".
                    if (cb.IsChecked == true)
                    {
                        field1 += "#" + cb.Content.ToString();
                        counter1++;
                    }
                }

                string field2 = string.Empty;

                int counter2 = 0;
                foreach (CheckBox cb in checkBoxes2)
                {
                    if (cb.IsChecked == true)
                    {
                        field2 += "#" + cb.Content.ToString();
                        counter2++;
                    }
                }


                // Strips the leading '#' that each field gets from prefixing every number. With
                // nothing checked the result is "$".
                string t = field1.TrimStart('#');

                return t + "$" + field2.TrimStart('#');
            }
            catch
            {
                // Any failure, such as a stepper index outside its array, yields an empty
                // combination and zero outputs.
                drawsCount = multiplier = 0;
                return string.Empty;
            }
        }

        /// <summary>
        /// Refreshes everything derived from the current state: jackpot text, stepper and Next
        /// opacities, stepper texts and combinationCost.
        /// </summary>
        private void GetSum()
        {

            // The jackpot line is shown only when exactly one jackpot value exists and it is
            // positive.
            if (BellaTro.Static.LotteryDraws.MatchBallDraw.Jackpot.Length == 1 && BellaTro.Static.LotteryDraws.MatchBallDraw.Jackpot[0] > 0)
            {
                JackpotTxt.Text = string.Format("Суперприз\n{0:N0} Р", BellaTro.Static.LotteryDraws.MatchBallDraw.Jackpot[0]);
            }
            else
            {
                JackpotTxt.Text = string.Empty;
            }

            // Starts from the "not payable" look; the end of the method restores the sum panel and
            // full Next opacity only for a valid price.
            SumPnl.Visibility = WarningTxt.Visibility = Visibility.Hidden;

            NextBtn.Opacity = 0.6;

            // A stepper button at 0.6 opacity marks the end of its range. The buttons still accept
            // clicks, and their handlers do the range checks.
            if (multipleDrawIndex == 0)
            {
                MultipleDrawMinusBtn.Opacity = 0.6;
            }
            else
            {
                MultipleDrawMinusBtn.Opacity = 1;
            }

            if (multipleDrawIndex == BellaTro.Static.LotteryDraws.MatchBallDraw.MultipleDraws.Length - 1)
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

            if (multiplierIndex == BellaTro.Static.LotteryDraws.MatchBallDraw.Multiplier.Length - 1)
            {
                MultiplierPlusBtn.Opacity = 0.6;
            }
            else
            {
                MultiplierPlusBtn.Opacity = 1;
            }

            MultiplierTxt.Text = BellaTro.Static.LotteryDraws.MatchBallDraw.Multiplier[multiplierIndex].ToString();
            MultipleDrawTxt.Text = BellaTro.Static.LotteryDraws.MatchBallDraw.MultipleDraws[multipleDrawIndex].ToString();

            combinationCost = 0;

            int selected1 = checkBoxes1.Where(x => x.IsChecked == true).Count();
            int selected2 = checkBoxes2.Where(x => x.IsChecked == true).Count();

            // With too few numbers in either field there is no price, and combinationCost stays 0.
            if (selected1 < BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength1 || selected2 < BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength2)
            {
                return;
            }

            // Each field counts the ways of choosing the minimum count out of the selected
            // numbers. For instance, with a minimum of 4 and 6 checked this is 6!/(2!·4!) = 15.
            long field1 = LotteryMath.Factorial(selected1) / (LotteryMath.Factorial(selected1 - BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength1) * LotteryMath.Factorial(BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength1));
            long field2 = LotteryMath.Factorial(selected2) / (LotteryMath.Factorial(selected2 - BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength2) * LotteryMath.Factorial(BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength2));

            // Price is ways in field 1 × ways in field 2 × draws × multiplier × MinPrice. For
            // example, 15 × 2 × 2 × 1 × 100 = 6000.
            combinationCost = field1 * field2 * BellaTro.Static.LotteryDraws.MatchBallDraw.MultipleDraws[multipleDrawIndex] * BellaTro.Static.LotteryDraws.MatchBallDraw.Multiplier[multiplierIndex] * BellaTro.Static.LotteryDraws.MatchBallDraw.MinPrice;

            // A price above MaxTicketSum is stored but not shown, and Next stays dimmed.
            if (combinationCost > 0 && combinationCost <= BellaTro.Static.NormeVoLimit.MaxTicketSum)
            {
                SumTxt.Text = string.Format("{0:N0} Р", combinationCost);
                SumPnl.Visibility = Visibility.Visible;
                NextBtn.Opacity = 1;
            }
        }

        /// <summary>
        /// Previews the ticket as it would be after the click and refuses the click when the number
        /// count or the price would go over its limit. A refusal with a warning plays the "Warning"
        /// storyboard. Any exception, including a missing resource, also refuses the click.
        /// </summary>
        private bool AllowClick(LotteryClickType clickType)
        {
            try
            {

                // When called from CBChecked the new box is already checked, because WPF raises
                // Checked after IsChecked changes, so it is included in these counts.
                int selected1 = checkBoxes1.Where(x => x.IsChecked == true).Count();
                int selected2 = checkBoxes2.Where(x => x.IsChecked == true).Count();

                // Short selections are raised to the minimum, so the price preview works even for
                // the first few boxes, which would otherwise give no combinations.
                if (selected1 < BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength1)
                {
                    selected1 = BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength1;
                }

                if (selected2 < BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength2)
                {
                    selected2 = BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength2;
                }

                if (selected1 > BellaTro.Static.LotteryDraws.MatchBallDraw.MaxCombinationLength1 || selected2 > BellaTro.Static.LotteryDraws.MatchBallDraw.MaxCombinationLength2)
                {
                    WarningTxt.Text = "Выбрано масимально допустимое" + Environment.NewLine + "количество чисел";
                    ((Storyboard)FindResource("Warning")).Begin(WarningTxt);
                    return false;
                }

                // Candidate positions: a plus click previews the next step, while a field click
                // keeps both steppers where they are.
                int nIndexInc = multipleDrawIndex;
                int sIndexInc = multiplierIndex;

                switch (clickType)
                {
                    case LotteryClickType.MultipleDraw:
                        nIndexInc++;
                        break;
                    case LotteryClickType.Multiplier:
                        sIndexInc++;
                        break;
                    case LotteryClickType.Field:
                        break;
                }

                // A plus click at the last position is refused without a warning.
                if (nIndexInc >= BellaTro.Static.LotteryDraws.MatchBallDraw.MultipleDraws.Count() || sIndexInc >= BellaTro.Static.LotteryDraws.MatchBallDraw.Multiplier.Count())
                {
                    return false;
                }

                long field1 = LotteryMath.Factorial(selected1) / (LotteryMath.Factorial(selected1 - BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength1) * LotteryMath.Factorial(BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength1));
                long field2 = LotteryMath.Factorial(selected2) / (LotteryMath.Factorial(selected2 - BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength2) * LotteryMath.Factorial(BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength2));

                // Uses the candidate positions, so a plus click is refused before the index moves
                // if the new price would pass the limit.
                if (field1 * field2 * BellaTro.Static.LotteryDraws.MatchBallDraw.MultipleDraws[nIndexInc] * BellaTro.Static.LotteryDraws.MatchBallDraw.Multiplier[sIndexInc] * BellaTro.Static.LotteryDraws.MatchBallDraw.MinPrice > BellaTro.Static.NormeVoLimit.MaxTicketSum)
                {
                    WarningTxt.Text = "Сумма билета" + Environment.NewLine + "не может превышать" + string.Format("{0:N0}р", BellaTro.Static.NormeVoLimit.MaxTicketSum);
                    ((Storyboard)FindResource("Warning")).Begin(WarningTxt);
                    return false;
                }
                
                // Any accepted manual change means the ticket is no longer the randomly generated
                // one.
                BellaTro.Static.LotteryCurrentGame.AutoBet = false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void Clean_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Clean(false);
        }

        /// <summary>
        /// Clears only the numbers, then checks exactly the minimum count of distinct random boxes
        /// in each field, keeping the draw count and multiplier.
        /// </summary>
        public void RandomizeCombination()
        {
            // Сбросить выбор 
            Clean(true);

            Random rnd = new Random();

            List<int> rndField = new List<int>();

            while (rndField.Count < BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength1)
            {
                // The upper bound is exclusive, so the result is an array index from 0 to
                // FieldSize - 1. FieldSize1 and FieldSize2 must not exceed 50 and 11.
                int number = rnd.Next(0, BellaTro.Static.LotteryDraws.MatchBallDraw.FieldSize1);
                // Repeats are skipped, so the loop keeps drawing until enough distinct positions
                // are picked.
                if (!rndField.Contains(number))
                {
                    rndField.Add(number);
                    checkBoxes1[number].IsChecked = true;
                }
            }

            rndField.Clear();
            while (rndField.Count < BellaTro.Static.LotteryDraws.MatchBallDraw.MinCombinationLength2)
            {
                int number = rnd.Next(0, BellaTro.Static.LotteryDraws.MatchBallDraw.FieldSize2);
                if (!rndField.Contains(number))
                {
                    rndField.Add(number);
                    checkBoxes2[number].IsChecked = true;
                }
            }

            // Set after the boxes are checked, so it remains the final value even if check
            // handlers clear AutoBet on the way.
            BellaTro.Static.LotteryCurrentGame.AutoBet = true;

            GetSum();

        }

        private void Random_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RandomizeCombination();
        }

        /// <summary>
        /// A refused check is undone at once; GetSum then runs in both cases so the display matches
        /// the boxes.
        /// </summary>
        private void CBChecked(object sender, RoutedEventArgs e)
        {
            if (!AllowClick(LotteryClickType.Field))
            {
                ((CheckBox)sender).IsChecked = false;
            }

            GetSum();
        }

        /// <summary>
        /// Unchecking needs no limit check and only refreshes the price.
        /// </summary>
        private void CBUnChecked(object sender, RoutedEventArgs e)
        {
            GetSum();
        }

        /// <summary>
        /// Decreases are bounded only at the first position and do not go through AllowClick.
        /// </summary>
        private void MultipleDrawMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (multipleDrawIndex > 0)
            {
                multipleDrawIndex--;
                GetSum();
            }
        }

        /// <summary>
        /// The index moves only after AllowClick accepts both the next position and the resulting
        /// price.
        /// </summary>
        private void MultipleDrawPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (AllowClick(LotteryClickType.MultipleDraw))
            {
                multipleDrawIndex++;
                GetSum();
            }
        }

        /// <summary>
        /// Same lower-bound-only rule as the draw-count minus button.
        /// </summary>
        private void MultiplierMinus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (multiplierIndex > 0)
            {
                multiplierIndex--;
                GetSum();
            }
        }

        /// <summary>
        /// Same preview-then-increment order as the draw-count plus button, applied to the
        /// multiplier.
        /// </summary>
        private void MultiplierPlus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (AllowClick(LotteryClickType.Multiplier))
            {
                multiplierIndex++;
                GetSum();
            }
        }
    }

}
