/*
 * A WPF page for filling in a two-field lottery ticket. The player ticks numbers in two grids of
 * 20 check boxes, picks a draw from a combo box, and steps the number of draws and the multiplier
 * through fixed arrays in LotteryDraws.Loto4x20Draw. Every change goes through GetSum, which
 * recalculates the ticket cost and dims or enables buttons. AllowClick checks a proposed change
 * before it is applied and rejects any that would exceed a field's maximum or
 * NormeVoLimit.MaxTicketSum. The finished ticket is read back through Combination, DrawNumber,
 * DrawsCount and Multiplier, and host actions are raised through normeVoControlButtonHandler.
 */
using GUIModel.Model;
using BellaTro.Static;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using ui.advert.NormeVo.Helpers;
using BellaTro.Enums;

namespace ui.advert.NormeVo
{
    public partial class Loto4x20 : Page, ILotteryPage
    {
       
        /// <summary>
        /// Backing delegate for onControlButtonClick. ControlButtonClick invokes it to pass Next,
        /// Back and PlaySound requests to the host.
        /// </summary>
        Action<NormeVoControlButton> normeVoControlButtonHandler;

        public event Action<NormeVoControlButton> onControlButtonClick
        {
            add { normeVoControlButtonHandler += value; }
            remove { normeVoControlButtonHandler -= value; }
        }

        public LotterySound Sound { get; private set; }

        /// <summary>
        /// Stores the sound before raising PlaySound, so a handler can read the Sound property
        /// while it runs.
        /// </summary>
        private void PlaySound(LotterySound sound)
        {
            this.Sound = sound;
            this.ControlButtonClick(NormeVoControlButton.PlaySound);
        }


        /// <summary>
        /// Builds the page and restores a previous ticket if LotteryCurrentGame holds one for this
        /// game. It ends with GetSum so that the cost and button states match the restored
        /// selections.
        /// </summary>
        public Loto4x20()
        {
            InitializeComponent();

            Helpers.LoteryImageLoader.SetImage(this.GameImg, "logos//Loto4x20.png", Visibility.Visible, false);
            Helpers.LoteryImageLoader.SetImage(this.LogoImg, "button//Logo.png", Visibility.Visible, false);
            Helpers.LoteryImageLoader.SetImage(this.ExitImg, "button//Back.png", Visibility.Visible, false);
            Helpers.LoteryImageLoader.SetImage(this.RandomImg, "button//Random.png", Visibility.Visible, false);
            Helpers.LoteryImageLoader.SetImage(this.CleanImg, "button//Clean.png", Visibility.Visible, false);

            this.combinationCost = 0;
            this.multipleDrawIndex = this.multiplierIndex = 0;
            MultipleDrawTxt.Text = LotteryDraws.Loto4x20Draw.MultipleDraws[multipleDrawIndex].ToString();
            MultiplierTxt.Text = LotteryDraws.Loto4x20Draw.Multiplier[multiplierIndex].ToString();

            // Array order matters: restoring a saved combination checks number n at index n-1, and
            // RandomizeCombination picks indexes directly.
            checkBoxes1 = new CheckBox[] { cb1_1, cb1_2, cb1_3, cb1_4, cb1_5, cb1_6, cb1_7, cb1_8, cb1_9, cb1_10, cb1_11, cb1_12, cb1_13, cb1_14, cb1_15, cb1_16, cb1_17, cb1_18, cb1_19, cb1_20 };
            checkBoxes2 = new CheckBox[] { cb2_1, cb2_2, cb2_3, cb2_4, cb2_5, cb2_6, cb2_7, cb2_8, cb2_9, cb2_10, cb2_11, cb2_12, cb2_13, cb2_14, cb2_15, cb2_16, cb2_17, cb2_18, cb2_19, cb2_20 };

            // Combo Draws :

            ComboBoxItem comboItem = new ComboBoxItem()
            {
                Tag = LotteryDraws.Loto4x20Draw.DrawNumber
            };
            // The first combo item is the current draw. Its Tag is the draw number that the
            // DrawNumber property returns.
            StackPanel stackPanel = new StackPanel()
            {
                 Orientation = Orientation.Vertical
            };
            stackPanel.Children.Add(new TextBlock()
            {
                Text = "Тираж №" + LotteryDraws.Loto4x20Draw.DrawNumber.ToString()
            });
            stackPanel.Children.Add(new TextBlock()
            {
                Text = LotteryDraws.Loto4x20Draw.DrawTime.ToShortDateString()
            });
            comboItem.Content = stackPanel;
            DrawsCombo.Items.Add(comboItem);
            DrawsCombo.SelectedIndex = 0;

            if (LotteryDraws.Loto4x20Draw.OtherDraws != null && LotteryDraws.Loto4x20Draw.OtherDraws.Count > 0)
            {
                foreach (var drawPair in LotteryDraws.Loto4x20Draw.OtherDraws)
                {
                    bool add= true;
                    // A draw is skipped if its key's string form matches the Tag of an existing
                    // item. This keeps the current draw from appearing twice, and comparing
                    // strings also works when Tag and key have different numeric types.
                    foreach(ComboBoxItem item in DrawsCombo.Items)
                        if (item.Tag.ToString() == drawPair.Key.ToString())
                        {
                            add = false; 
                            break;
                        }

                    if(add)
                    {
                        comboItem = new ComboBoxItem()
                        {
                            Tag = drawPair.Key
                        };
                        stackPanel = new StackPanel()
                        {
                             Orientation = Orientation.Vertical
                        };
                        stackPanel.Children.Add(new TextBlock()
                        {
                            Text = "Тираж №" + drawPair.Key,
                            FontWeight = FontWeights.Regular,
                            FontFamily = new FontFamily("Roboto"),
                            FontSize = 19,
                            TextWrapping = TextWrapping.NoWrap
                        });
                        stackPanel.Children.Add(new TextBlock()
                        {
                            Text = drawPair.Value.ToShortDateString(),
                            FontWeight = FontWeights.Regular,
                            FontFamily = new FontFamily("Roboto"),
                            FontSize = 19,
                            TextWrapping = TextWrapping.NoWrap
                        });
                        comboItem.Content = stackPanel;
                        DrawsCombo.Items.Add(comboItem);
                    }
                }
            }
            // Subscribed after the initial SelectedIndex = 0, so that default selection does not
            // clear AutoBet. Selecting a restored draw further down does raise ComboBoxChanged.
            DrawsCombo.SelectionChanged += new SelectionChangedEventHandler(ComboBoxChanged);
            
            
            
            if(LotteryCurrentGame.Game == BellaTro.Enums.NormeVoGame.Loto4x20 && !string.IsNullOrEmpty(LotteryCurrentGame.Combination))
            {
                int n;
                // The saved format is field-one numbers and field-two numbers separated by '$',
                // with '#' between numbers. For example, "3#7#12#20$1#5#9#14" checks indexes 2, 6,
                // 11 and 19 in field one. Tokens that do not parse as numbers are skipped, and
                // comb[1] needs the '$' to be present.
                string[] comb =LotteryCurrentGame.Combination.Split('$');

                string comb1 = comb[0];
                foreach (string s in comb1.Split('#'))
                    if (int.TryParse(s, out n))
                        checkBoxes1[(n - 1)].IsChecked = true;

                string comb2 = comb[1];
                foreach (string s in comb2.Split('#'))
                    if (int.TryParse(s, out n))
                        checkBoxes2[(n - 1)].IsChecked = true;

                // The loop has no break, so if a value appears more than once in MultipleDraws,
                // the last matching index is kept.
                for(int i=0; i<LotteryDraws.Loto4x20Draw.MultipleDraws.Count(); i++ )
                    if (LotteryDraws.Loto4x20Draw.MultipleDraws[i] == LotteryCurrentGame.DrawsCount)
                    {
                        multipleDrawIndex = i;
                        MultipleDrawTxt.Text = LotteryDraws.Loto4x20Draw.MultipleDraws[multipleDrawIndex].ToString();
                    }

                for (int i = 0; i < LotteryDraws.Loto4x20Draw.Multiplier.Count(); i++)
                    if (LotteryDraws.Loto4x20Draw.Multiplier[i] == LotteryCurrentGame.Multiplier)
                    {
                        multiplierIndex = i;
                        MultipleDrawTxt.Text = LotteryDraws.Loto4x20Draw.Multiplier[multiplierIndex].ToString();
                    }
                // Selects the saved draw if it is still listed. Otherwise the current draw stays
                // selected.
                foreach (ComboBoxItem item in DrawsCombo.Items)
                    if (item.Tag.ToString() == LotteryCurrentGame.DrawNumber.ToString())
                    {
                        DrawsCombo.SelectedIndex = DrawsCombo.Items.IndexOf(item);
                        break;
                    }
            }
             
            GetSum();
        }

       
        
        /// <summary>
        /// Recomputed on every read from the check boxes and indexes. The out values are discarded.
        /// </summary>
        public string Combination
        {
            get
            {
                int drawsCount, multiplier;
                return GetCombination(out drawsCount, out multiplier);
            }
        }

        private decimal combinationCost;
        public decimal CombinationCost
        {
            get
            {
                return combinationCost;
            }
        }
       
        /// <summary>
        /// Reading this needs a selected item. The unboxing cast succeeds only when Tag holds a
        /// long.
        /// </summary>
        public long DrawNumber
        {          
            get
            {
                ComboBoxItem item = ((ComboBoxItem)DrawsCombo.Items[DrawsCombo.SelectedIndex]);
                return (long)item.Tag;
            }
        }

        /// <summary>
        /// Both indexes point into the LotteryDraws.Loto4x20Draw arrays. They are kept within range
        /// by the minus handlers and by AllowClick.
        /// </summary>
        private int multipleDrawIndex;
        private int multiplierIndex;
        public int Multiplier
        {
            get { return LotteryDraws.Loto4x20Draw.Multiplier[multiplierIndex]; }
        }
        public int DrawsCount
        {
            get { return LotteryDraws.Loto4x20Draw.MultipleDraws[multipleDrawIndex]; }
        }

        private Action<NavigationBarButton> navigationBarButtonHandler;

        public event Action<NavigationBarButton> OnNavigationBarButtonClick
        {
            add { navigationBarButtonHandler += value; }
            remove { navigationBarButtonHandler -= value; }
        }

        Action<ControlButton> controlButtonHandler;

        public event Action<ControlButton> OnControlButtonClick
        {
            add { controlButtonHandler += value; }
            remove { controlButtonHandler -= value; }
        }

        Action<GUIElement> uiElementHandler;

        public event Action<GUIElement> OnUIElementClick
        {
            add { uiElementHandler += value; }
            remove { uiElementHandler -= value; }
        }

        private void ControlButtonClick(NormeVoControlButton cb)
        {
            if (normeVoControlButtonHandler != null)
                normeVoControlButtonHandler(cb);

        }

        /// <summary>
        /// Next is forwarded only when GetSum has produced a positive cost within MaxTicketSum and
        /// the ticket values are positive. In every other case the click does nothing.
        /// </summary>
        private void Next_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.CombinationCost > 0 && this.CombinationCost <= NormeVoLimit.MaxTicketSum && !string.IsNullOrEmpty(this.Combination) &&  
                this.DrawsCount > 0 && this.Multiplier > 0)
                this.ControlButtonClick(NormeVoControlButton.Next);
        }

        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ControlButtonClick(NormeVoControlButton.Back);
        }

        /// <summary>
        /// Choosing a draw by hand marks the ticket as no longer an automatic bet.
        /// </summary>
        private void ComboBoxChanged(object sender, SelectionChangedEventArgs e)
        {
            LotteryCurrentGame.AutoBet = false;
        }

        /// <summary>
        /// With onlyFields set, the draw count and multiplier are kept and only the ticks are
        /// cleared. RandomizeCombination uses this mode.
        /// </summary>
        void Clean(bool onlyFields = false)
        {
            if(!onlyFields)
            {
                multipleDrawIndex = 0;
                MultipleDrawTxt.Text = LotteryDraws.Loto4x20Draw.MultipleDraws[multipleDrawIndex].ToString();

                multiplierIndex = 0;
                MultiplierTxt.Text = LotteryDraws.Loto4x20Draw.Multiplier[multiplierIndex].ToString();

               
            }

            foreach (CheckBox c in checkBoxes1)
                c.IsChecked = false;
            foreach (CheckBox c in checkBoxes2)
                c.IsChecked = false;
            GetSum();
        }

        /// <summary>
        /// Joins the checked numbers of each field in array order, taking each number from the
        /// check box's Content. For example, ticks on 2, 5, 9, 11 and 1, 3, 4, 8 give
        /// "2#5#9#11$1#3#4#8". With nothing ticked the result is "$". On any exception both outs
        /// are zeroed and an empty string is returned.
        /// </summary>
        string GetCombination(out int drawsCount, out int multiplier)
        {
            try
            {
                drawsCount = LotteryDraws.Loto4x20Draw.MultipleDraws[multipleDrawIndex];
                multiplier = LotteryDraws.Loto4x20Draw.Multiplier[multiplierIndex];

                string comb1 = string.Empty;
                int counter1 = 0;
                foreach (CheckBox cb in checkBoxes1)
                    if (cb.IsChecked == true)
                    {
                        comb1 += "#" + cb.Content.ToString();
                        counter1++;
                    }
                string comb2 = string.Empty;
                int counter2 = 0;
                foreach (CheckBox cb in checkBoxes2)
                    if (cb.IsChecked == true)
                    {
                        comb2 += "#" + cb.Content.ToString();
                        counter2++;
                    }
                // Each number was added with a leading '#', so trimming the start removes only the
                // first separator.
                return comb1.TrimStart('#') + "$" + comb2.TrimStart('#');
            }
            catch
            {
                drawsCount = multiplier = 0;
                return string.Empty;
            }
        }


        /// <summary>
        /// Refreshes the jackpot text, the counter texts, the opacity of every button, and
        /// combinationCost from the current ticks and indexes. It must run after every change,
        /// because CombinationCost and Next_MouseDown read the cached value.
        /// </summary>
        private void GetSum()
        {

            // The jackpot is shown only when there is exactly one jackpot value and it is above
            // zero.
            if (LotteryDraws.Loto4x20Draw.Jackpot.Length == 1 && LotteryDraws.Loto4x20Draw.Jackpot[0] > 0)
                JackpotTxt.Text = string.Format("Суперприз\n{0:N0} Р", LotteryDraws.Loto4x20Draw.Jackpot[0]);
            else                
                JackpotTxt.Text = string.Empty;

            (new UIElement[] { SumPnl, WarningTxt }).Select(x => x.Visibility = System.Windows.Visibility.Hidden).ToList();

            // An opacity of 0.6 marks Next and the stepper buttons as unavailable. Next returns to
            // 1 only when a valid cost is shown below.
            NextBtn.Opacity = 0.6;

            if (multipleDrawIndex == 0)
                MultipleDrawMinusBtn.Opacity = 0.6;
            else
                MultipleDrawMinusBtn.Opacity = 1;

            // The plus buttons dim on the last array index, matching the bound that AllowClick
            // enforces.
            if (multipleDrawIndex == LotteryDraws.Loto4x20Draw.MultipleDraws.Length - 1)
                MultipleDrawPlusBtn.Opacity = 0.6;
            else
                MultipleDrawPlusBtn.Opacity = 1;

            if (multiplierIndex == 0)
                MultiplierMinusBtn.Opacity = 0.6;
            else
                MultiplierMinusBtn.Opacity = 1;

            if (multiplierIndex == LotteryDraws.Loto4x20Draw.Multiplier.Length - 1)
                MultiplierPlusBtn.Opacity = 0.6;
            else
                MultiplierPlusBtn.Opacity = 1;

            MultiplierTxt.Text = LotteryDraws.Loto4x20Draw.Multiplier[multiplierIndex].ToString();
            MultipleDrawTxt.Text = LotteryDraws.Loto4x20Draw.MultipleDraws[multipleDrawIndex].ToString();

            // Reset first so that an incomplete ticket leaves the cost at 0, which Next_MouseDown
            // rejects.
            combinationCost = 0;

            int chck1 = checkBoxes1.Where(x =>
            {
                bool? b = x.IsChecked;
                return b.HasValue && b.Value;
            }).Count();
            int chck2 = checkBoxes2.Where(x =>
            {
                bool? b = x.IsChecked;
                return b.HasValue && b.Value;
            }).Count();

            // The cost is only calculated once each field has at least its minimum number of
            // ticks.
            if (chck1 >= LotteryDraws.Loto4x20Draw.MinCombinationLength1 && chck2 >= LotteryDraws.Loto4x20Draw.MinCombinationLength2)
            {
                // The number of ways to choose the minimum length from the ticked numbers,
                // n!/((n-k)!·k!). For example, with k = 4 and 6 ticked this gives 720/(2·24) = 15.
                long bidSum1 = LotteryMath.Factorial(chck1) / (LotteryMath.Factorial(chck1 - LotteryDraws.Loto4x20Draw.MinCombinationLength1) * LotteryMath.Factorial(LotteryDraws.Loto4x20Draw.MinCombinationLength1));
                long bidSum2 = LotteryMath.Factorial(chck2) / (LotteryMath.Factorial(chck2 - LotteryDraws.Loto4x20Draw.MinCombinationLength2) * LotteryMath.Factorial(LotteryDraws.Loto4x20Draw.MinCombinationLength2));
                // Cost = ways in field one × ways in field two × draws × multiplier × MinPrice.
                combinationCost =(decimal)((bidSum1 * bidSum2 * LotteryDraws.Loto4x20Draw.MultipleDraws[multipleDrawIndex] * LotteryDraws.Loto4x20Draw.Multiplier[multiplierIndex]) * LotteryDraws.Loto4x20Draw.MinPrice);
                // A cost above MaxTicketSum is still stored in combinationCost, but the sum panel
                // stays hidden and Next stays dimmed.
                if(this.combinationCost > 0 && combinationCost <= NormeVoLimit.MaxTicketSum)
                {
                    SumTxt.Text = string.Format("{0:N0} Р", combinationCost);
                    SumPnl.Visibility = System.Windows.Visibility.Visible;
                    this.NextBtn.Opacity = 1;
                }
            }
        }

        /// <summary>
        /// Checks a change before it is committed. For Field it is called after the new box is
        /// already ticked. For MultipleDraw or Multiplier it tests the next index. It returns
        /// false, with a warning animation, when a field is over its maximum or the projected cost
        /// exceeds MaxTicketSum. It returns false silently when the index would go past the end of
        /// its array or when any exception occurs.
        /// </summary>
        private bool AllowClick(LotteryClickType clickType)
        {
            try
            {
                int chck1 = checkBoxes1.Where(x =>
                {
                    bool? b = x.IsChecked;
                    return b.HasValue && b.Value;
                }).Count();
                int chck2 = checkBoxes2.Where(x =>
                {
                    bool? b = x.IsChecked;
                    return b.HasValue && b.Value;
                }).Count();

                // Counts are raised to the minimum so that a partly filled ticket is still checked
                // against the cheapest complete ticket at the new index.
                if (chck1 < LotteryDraws.Loto4x20Draw.MinCombinationLength1) chck1 = LotteryDraws.Loto4x20Draw.MinCombinationLength1;

                if (chck2 < LotteryDraws.Loto4x20Draw.MinCombinationLength2) chck2 = LotteryDraws.Loto4x20Draw.MinCombinationLength2;

                if (chck1 > LotteryDraws.Loto4x20Draw.MaxCombinationLength1 || chck2 > LotteryDraws.Loto4x20Draw.MaxCombinationLength2)
                {
                    WarningTxt.Text = "Выбрано масимально допустимое" + Environment.NewLine + "количество чисел";
                    ((Storyboard)this.FindResource("Warning")).Begin(this.WarningTxt);
                    return false;
                }

                // Copies of the indexes. Only the one being stepped is incremented, so the real
                // state changes only in the caller after true is returned.
                int DMC = multipleDrawIndex;
                int MC = multiplierIndex;
                switch(clickType)
                {
                    case LotteryClickType.MultipleDraw:
                        DMC++; break;
                    case LotteryClickType.Multiplier:
                        MC++; break;
                }

                if (DMC >= LotteryDraws.Loto4x20Draw.MultipleDraws.Count() || MC >= LotteryDraws.Loto4x20Draw.Multiplier.Count())
                    return false;

                long bidSum1 = LotteryMath.Factorial(chck1) / (LotteryMath.Factorial(chck1 - LotteryDraws.Loto4x20Draw.MinCombinationLength1) * LotteryMath.Factorial(LotteryDraws.Loto4x20Draw.MinCombinationLength1));
                long bidSum2 = LotteryMath.Factorial(chck2) / (LotteryMath.Factorial(chck2 - LotteryDraws.Loto4x20Draw.MinCombinationLength2) * LotteryMath.Factorial(LotteryDraws.Loto4x20Draw.MinCombinationLength2));
                if ((decimal)((bidSum1 * bidSum2 * LotteryDraws.Loto4x20Draw.MultipleDraws[DMC] * LotteryDraws.Loto4x20Draw.Multiplier[MC]) * LotteryDraws.Loto4x20Draw.MinPrice) > NormeVoLimit.MaxTicketSum)
                {
                    WarningTxt.Text = "Сумма билета" + Environment.NewLine + "не может превышать" + string.Format("{0:N0}р", NormeVoLimit.MaxTicketSum);
                    ((Storyboard)this.FindResource("Warning")).Begin(this.WarningTxt);
                    return false;
                }
                // Any change allowed here marks the ticket as entered by hand.
                LotteryCurrentGame.AutoBet = false;
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Index i holds the box that restoring treats as number i+1.
        /// </summary>
        CheckBox[] checkBoxes1;
        CheckBox[] checkBoxes2;

        private void Clean_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Clean();
        }

        


        /// <summary>
        /// Clears the ticks and then draws distinct random indexes until each field has exactly its
        /// minimum count. The draw count and multiplier are kept. The loops end only if FieldSize
        /// is at least the minimum length. AutoBet is set to true once all boxes are ticked.
        /// </summary>
        public void RandomizeCombination()
        {
            Clean(true);

            Random rand = new System.Random();
            List<int> nums = new List<int>();
            while (nums.Count < LotteryDraws.Loto4x20Draw.MinCombinationLength1)
            {
                // Random.Next excludes the upper bound, so indexes run from 0 to FieldSize-1,
                // which matches the arrays.
                int next = rand.Next(0, LotteryDraws.Loto4x20Draw.FieldSize1);
                if (!nums.Contains(next))
                {
                    nums.Add(next);
                    checkBoxes1[next].IsChecked = true;
                }
            }
            nums.Clear();
            while (nums.Count < LotteryDraws.Loto4x20Draw.MinCombinationLength2)
            {
                int next = rand.Next(0, LotteryDraws.Loto4x20Draw.FieldSize2);
                if (!nums.Contains(next))
                {
                    nums.Add(next);
                    checkBoxes2[next].IsChecked = true;
                }
            }

         LotteryCurrentGame.AutoBet = true;
         GetSum();
        }

        private void Random_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RandomizeCombination();
        }

        /// <summary>
        /// If AllowClick rejects the new tick, it is undone. GetSum then runs either way, so the
        /// display matches the final state.
        /// </summary>
        private void CBChecked(object sender, RoutedEventArgs e)
        {
            if(!AllowClick(LotteryClickType.Field))
                ((CheckBox)sender).IsChecked = false;
            GetSum();
        }

        private void CBUnChecked(object sender, RoutedEventArgs e)
        {
            GetSum();
        }

        /// <summary>
        /// Lowering a value cannot raise the cost, so the only check is the lower bound.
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
        /// AllowClick checks both the upper index bound and the cost limit before the increment.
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
        /// Same as MultipleDrawMinus_MouseDown, applied to the multiplier index.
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
        /// The increment happens only after AllowClick has tested the next multiplier against the
        /// array end and MaxTicketSum.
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
