/*
 * A ticket-entry page for a two-field draw game: the user ticks numbers in a 20-box field and a
 * 4-box field, and picks a draw count and a multiplier by index into the LotteryDraws.Rapido2Draw
 * arrays. Checkbox and plus-button handlers first ask AllowClick whether the change would break a
 * count or price limit, then call GetSum, which recomputes the price and refreshes labels and
 * button opacity. GetCombination turns the ticked boxes into a "field1$field2" string that the
 * Combination property exposes. The constructor can restore an earlier selection from
 * LotteryCurrentGame, and results reach the host only through onControlButtonClick events (Next,
 * Back, PlaySound).
 */
#pragma warning disable 108
#pragma warning disable 114

using GUIModel.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using BellaTro.Enums;
using BellaTro.Static;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ui.Shared.Structs;
using ui.advert.NormeVo.Controls.Windows;
using ui.advert.NormeVo.Helpers;
using ui.advert.NormeVo;
using ui.Shared;
using ui.Shared.PageInterfaces;

namespace ui.advert.NormeVo
{
  public partial class Rapido2 : Page, ILotteryPage, IPage
  {
    /// <summary>
    /// Box order matters: index i stands for number i + 1 when a saved combination is restored, and
    /// random picks index straight into this array.
    /// </summary>
    private CheckBox[] checkBoxes1;
    private CheckBox[] checkBoxes2;
    /// <summary>
    /// Set by GetSum. It stays 0 while either field is below its minimum count. A price above
    /// MaxTicketSum is still stored but not shown, which is why Next_MouseDown checks the limit
    /// again.
    /// </summary>
    private Decimal combinationCost;
    /// <summary>
    /// Only positions are kept here; the draw count and multiplier are always looked up in the
    /// Rapido2Draw arrays through these indices.
    /// </summary>
    private int multipleDrawIndex;
    private int multiplierIndex;

    public event Action<NormeVoControlButton> onControlButtonClick;

    public LotterySound Sound { get; private set; }

    private void PlaySound(LotterySound sound)
    {
      // Sound must be set before the event fires, because the handler reads it back from this
      // property during the callback.
      this.Sound = sound;
      this.ControlButtonClick(NormeVoControlButton.PlaySound);
    }

    public InfoDialog InfoDlg { get; set; }

    public Rapido2()
    {
      this.InitializeComponent();
      LoteryImageLoader.SetImage(this.GameImg, "logos//Rapido2.png", Visibility.Visible);
      LoteryImageLoader.SetImage(this.LogoImg, "button//Logo.png", Visibility.Visible);
      LoteryImageLoader.SetImage(this.ExitImg, "button//Back.png", Visibility.Visible);
      LoteryImageLoader.SetImage(this.RandomImg, "button//Random.png", Visibility.Visible);
      LoteryImageLoader.SetImage(this.CleanImg, "button//Clean.png", Visibility.Visible);
      this.combinationCost = 0M;
      // Both options start at the first array entry, which is also the lowest index the minus
      // buttons allow.
      this.multipleDrawIndex = this.multiplierIndex = 0;
      this.MultipleDrawTxt.Text = LotteryDraws.Rapido2Draw.MultipleDraws[this.multipleDrawIndex].ToString();
      this.MultiplierTxt.Text = LotteryDraws.Rapido2Draw.Multiplier[this.multiplierIndex].ToString();
      this.checkBoxes1 = new CheckBox[20]{ this.cb1_1, this.cb1_2, this.cb1_3, this.cb1_4, this.cb1_5, this.cb1_6, this.cb1_7, this.cb1_8, this.cb1_9, this.cb1_10, this.cb1_11, this.cb1_12, this.cb1_13, this.cb1_14, this.cb1_15, this.cb1_16, this.cb1_17, this.cb1_18, this.cb1_19, this.cb1_20 };
      this.checkBoxes2 = new CheckBox[4]{ this.cb2_1, this.cb2_2, this.cb2_3, this.cb2_4 };
      // A selection is restored only when the current game id equals 5212 and a combination string
      // exists. The string holds '#'-separated 1-based numbers for field one, then '$', then field
      // two. For example "1#5#9$2" ticks cb1_1, cb1_5, cb1_9 and cb2_2. Tokens that do not parse
      // as integers are skipped.
      if ((int) LotteryCurrentGame.Game == 5212 && !string.IsNullOrEmpty(LotteryCurrentGame.Combination))
      {
        string[] strArray = LotteryCurrentGame.Combination.Split('$');
        foreach (string s in ((IEnumerable<string>) strArray[0].Split('#')).ToList<string>())
        {
          if (int.TryParse(s, out int number))
            this.checkBoxes1[number - 1].IsChecked = new bool?(true);
        }
        foreach (string s in ((IEnumerable<string>) strArray[1].Split('#')).ToList<string>())
        {
          if (int.TryParse(s, out int number))
            this.checkBoxes2[number - 1].IsChecked = new bool?(true);
        }
        // Looks for the saved draw count among the allowed values. If no entry matches, index 0 is
        // kept; if several match, the last one wins.
        for (int index = 0; index < Enumerable.Count<int>((IEnumerable<int>) LotteryDraws.Rapido2Draw.MultipleDraws); ++index)
        {
          if (LotteryDraws.Rapido2Draw.MultipleDraws[index] == LotteryCurrentGame.DrawsCount)
          {
            this.multipleDrawIndex = index;
            this.MultipleDrawTxt.Text = LotteryDraws.Rapido2Draw.MultipleDraws[this.multipleDrawIndex].ToString();
          }
        }
        // Does the same search for the saved multiplier, with the same rules for no match and for
        // duplicates.
        for (int index = 0; index < Enumerable.Count<int>((IEnumerable<int>) LotteryDraws.Rapido2Draw.Multiplier); ++index)
        {
          if (LotteryDraws.Rapido2Draw.Multiplier[index] == LotteryCurrentGame.Multiplier)
          {
            this.multiplierIndex = index;
            this.MultipleDrawTxt.Text = LotteryDraws.Rapido2Draw.Multiplier[this.multiplierIndex].ToString();
          }
        }
      }
      // Computes the first price and the enabled look of the buttons for the default or restored
      // state.
      this.GetSum();
    }

    public string Combination
    {
      get
      {
        int drawsCount;
        int multiplier;
        // The combination string is rebuilt on every read, and the out values are thrown away. A
        // failure inside GetCombination yields "".
        return this.GetCombination(out drawsCount, out multiplier);
      }
    }

    public Decimal CombinationCost => this.combinationCost;

    public long DrawNumber => LotteryDraws.Rapido2Draw.DrawNumber;

    public int Multiplier => LotteryDraws.Rapido2Draw.Multiplier[this.multiplierIndex];

    public int DrawsCount => LotteryDraws.Rapido2Draw.MultipleDraws[this.multipleDrawIndex];

    public event Action<NavigationBarButton> OnNavigationBarButtonClick;

    public event Action<ControlButton> OnControlButtonClick;

    public event Action<GUIElement> OnUIElementClick;

    /// <summary>
    /// The event is raised only when someone is subscribed, so with no subscriber a button press
    /// does nothing.
    /// </summary>
    private void ControlButtonClick(NormeVoControlButton cb)
    {
      if (this.onControlButtonClick == null)
        return;
      this.onControlButtonClick(cb);
    }

    private void Next_MouseDown(object sender, MouseButtonEventArgs e)
    {
      // Next is allowed only for a positive price within MaxTicketSum, a non-empty combination and
      // positive options. An empty combination comes only from the exception path, since the '$'
      // separator is always written.
      if (this.CombinationCost <= 0M || this.CombinationCost > NormeVoLimit.MaxTicketSum || string.IsNullOrEmpty(this.Combination) || this.DrawsCount <= 0 || this.Multiplier <= 0)
        return;
      this.ControlButtonClick(NormeVoControlButton.Next);
    }

    private void Back_MouseDown(object sender, MouseButtonEventArgs e) => this.ControlButtonClick(NormeVoControlButton.Back);

    /// <summary>
    /// With onlyFields true, the draw and multiplier choices are kept; RandomizeCombination uses
    /// this so a random pick does not reset the options. The closing GetSum refreshes the price
    /// after all boxes are cleared.
    /// </summary>
    private void Clean(bool onlyFields = false)
    {
      if (!onlyFields)
      {
        this.multipleDrawIndex = 0;
        this.MultipleDrawTxt.Text = LotteryDraws.Rapido2Draw.MultipleDraws[this.multipleDrawIndex].ToString();
        this.multiplierIndex = 0;
        this.MultiplierTxt.Text = LotteryDraws.Rapido2Draw.Multiplier[this.multiplierIndex].ToString();
      }
      foreach (CheckBox checkBox in this.checkBoxes1)
        checkBox.IsChecked = new bool?(false);
      foreach (CheckBox checkBox in this.checkBoxes2)
        checkBox.IsChecked = new bool?(false);
      this.GetSum();
    }

    /// <summary>
    /// Appends "#" plus the Content of each checked box in array order, then trims the leading '#'
    /// from each field and joins the fields with '$'. For example, ticking 3 and 7 in field one and
    /// 2 in field two gives "#3#7" and "#2", so "3#7$2". With nothing ticked the result is "$". Any
    /// exception sets both outs to 0 and returns "".
    /// </summary>
    private string GetCombination(out int drawsCount, out int multiplier)
    {
      string str1;
      try
      {
        drawsCount = LotteryDraws.Rapido2Draw.MultipleDraws[this.multipleDrawIndex];
        multiplier = LotteryDraws.Rapido2Draw.Multiplier[this.multiplierIndex];
        str1 = "";
        int num1 = 0;
        foreach (CheckBox checkBox in this.checkBoxes1)
        {
          bool? isChecked = checkBox.IsChecked;
          bool flag = true;
          // This counts only a definite true; false and an indeterminate (null) IsChecked are both
          // skipped.
          if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
          {
            string str2 = str1;
            string str3 = checkBox.Content.ToString();
            str1 = str2 + "#" + str3;
            ++num1;
          }
        }
        string str4 = "";
        int num2 = 0;
        foreach (CheckBox checkBox in this.checkBoxes2)
        {
          bool? isChecked = checkBox.IsChecked;
          bool flag = true;
          if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
          {
            string str5 = str4;
            string str6 = checkBox.Content.ToString();
            str4 = str5 + "#" + str6;
            ++num2;
          }
        }
        str1 = (str1.TrimStart('#') + "$" + str4.TrimStart('#'));
      }
      catch
      {
        drawsCount = multiplier = 0;
        str1 = "";
      }
      return str1;
    }

    private void GetSum()
    {
      this.DrawNumberTxt.Text = string.Format("Тираж\n№{0}", (object) LotteryDraws.Rapido2Draw.DrawNumber);
      // The jackpot line appears only when the Jackpot array has exactly one entry and that entry
      // is above zero; otherwise the text is cleared.
      this.JackpotTxt.Text = LotteryDraws.Rapido2Draw.Jackpot.Length != 1 || LotteryDraws.Rapido2Draw.Jackpot[0] <= 0M ? "" : string.Format("Суперприз\n{0:N0} Р", (object) LotteryDraws.Rapido2Draw.Jackpot[0]);
      StackPanel sumPnl = this.SumPnl;
      // Starts from the "no valid ticket" look, with the warning and sum hidden and Next dimmed.
      // Only a price that passes every check below shows them again.
      this.WarningTxt.Visibility = Visibility.Collapsed;
      Visibility visibility = Visibility.Collapsed;
      sumPnl.Visibility = visibility;
      this.NextBtn.Opacity = 0.6;
      // The minus and plus buttons are dimmed at the ends of their arrays. This is visual only;
      // the click handlers enforce the bounds themselves.
      if (this.multipleDrawIndex == 0)
        this.MultipleDrawMinusBtn.Opacity = 0.6;
      else
        this.MultipleDrawMinusBtn.Opacity = 1.0;
      if (this.multipleDrawIndex == LotteryDraws.Rapido2Draw.MultipleDraws.Length - 1)
        this.MultipleDrawPlusBtn.Opacity = 0.6;
      else
        this.MultipleDrawPlusBtn.Opacity = 1.0;
      if (this.multiplierIndex == 0)
        this.MultiplierMinusBtn.Opacity = 0.6;
      else
        this.MultiplierMinusBtn.Opacity = 1.0;
      if (this.multiplierIndex == LotteryDraws.Rapido2Draw.Multiplier.Length - 1)
        this.MultiplierPlusBtn.Opacity = 0.6;
      else
        this.MultiplierPlusBtn.Opacity = 1.0;
      this.MultiplierTxt.Text = LotteryDraws.Rapido2Draw.Multiplier[this.multiplierIndex].ToString();
      this.MultipleDrawTxt.Text = LotteryDraws.Rapido2Draw.MultipleDraws[this.multipleDrawIndex].ToString();
      this.combinationCost = 0M;
      int num1 = Enumerable.Count<CheckBox>(Enumerable.Where<CheckBox>((IEnumerable<CheckBox>) this.checkBoxes1, (Func<CheckBox, bool>) (x =>
      {
        bool? isChecked = x.IsChecked;
        bool flag = true;
        return isChecked.GetValueOrDefault() == flag & isChecked.HasValue;
      })));
      int num2 = Enumerable.Count<CheckBox>(Enumerable.Where<CheckBox>((IEnumerable<CheckBox>) this.checkBoxes2, (Func<CheckBox, bool>) (x =>
      {
        bool? isChecked = x.IsChecked;
        bool flag = true;
        return isChecked.GetValueOrDefault() == flag & isChecked.HasValue;
      })));
      // If either field is below its minimum, the method returns with the cost left at 0 and the
      // page still in its dimmed state.
      if (num1 < LotteryDraws.Rapido2Draw.MinCombinationLength1 || num2 < LotteryDraws.Rapido2Draw.MinCombinationLength2)
        return;
      // Each field counts its combinations as C(n, k), with n ticked and k the field minimum. With
      // a minimum of 8, ticking 9 gives 9!/(1!·8!) = 9; with a minimum of 1 in field two, ticking
      // 2 gives 2. The price is then 9 × 2 × draws × multiplier × MinPrice, so 18 × MinPrice for
      // one draw at multiplier 1.
      long num3 = LotteryMath.Factorial(num1) / (LotteryMath.Factorial(num1 - LotteryDraws.Rapido2Draw.MinCombinationLength1) * LotteryMath.Factorial(LotteryDraws.Rapido2Draw.MinCombinationLength1));
      long num4 = LotteryMath.Factorial(num2) / (LotteryMath.Factorial(num2 - LotteryDraws.Rapido2Draw.MinCombinationLength2) * LotteryMath.Factorial(LotteryDraws.Rapido2Draw.MinCombinationLength2));
      this.combinationCost = (Decimal) (num3 * num4 * (long) LotteryDraws.Rapido2Draw.MultipleDraws[this.multipleDrawIndex] * (long) LotteryDraws.Rapido2Draw.Multiplier[this.multiplierIndex]) * LotteryDraws.Rapido2Draw.MinPrice;
      // An out-of-range price returns here after combinationCost has been set, so the sum panel
      // stays hidden and Next stays dimmed.
      if (this.combinationCost <= 0M || this.combinationCost > NormeVoLimit.MaxTicketSum)
        return;
      this.SumTxt.Text = string.Format("{0:N0} Р", (object) this.combinationCost);
      this.SumPnl.Visibility = Visibility.Visible;
      this.NextBtn.Opacity = 1.0;
    }

    /// <summary>
    /// Prices the state that the pending click would produce and refuses it when a limit would be
    /// broken. For a field click the box is already ticked, so the counts include it; for plus
    /// clicks the candidate index is raised by one. Any exception also refuses the click.
    /// </summary>
    private bool AllowClick(LotteryClickType clickType)
    {
      try
      {
        int num1 = Enumerable.Count<CheckBox>(Enumerable.Where<CheckBox>((IEnumerable<CheckBox>) this.checkBoxes1, (Func<CheckBox, bool>) (x =>
        {
          bool? isChecked = x.IsChecked;
          bool flag = true;
          return isChecked.GetValueOrDefault() == flag & isChecked.HasValue;
        })));
        int num2 = Enumerable.Count<CheckBox>(Enumerable.Where<CheckBox>((IEnumerable<CheckBox>) this.checkBoxes2, (Func<CheckBox, bool>) (x =>
        {
          bool? isChecked = x.IsChecked;
          bool flag = true;
          return isChecked.GetValueOrDefault() == flag & isChecked.HasValue;
        })));
        // Raising a short count to the minimum makes that field price as one combination. This
        // lets the limit check work while the user is still filling in the fields.
        if (num1 < LotteryDraws.Rapido2Draw.MinCombinationLength1)
          num1 = LotteryDraws.Rapido2Draw.MinCombinationLength1;
        if (num2 < LotteryDraws.Rapido2Draw.MinCombinationLength2)
          num2 = LotteryDraws.Rapido2Draw.MinCombinationLength2;
        // Too many numbers in either field plays the "Warning" storyboard on WarningTxt and
        // rejects the click.
        if (num1 > LotteryDraws.Rapido2Draw.MaxCombinationLength1 || num2 > LotteryDraws.Rapido2Draw.MaxCombinationLength2)
        {
          this.WarningTxt.Text = "Выбрано масимально допустимое" + Environment.NewLine + "количество чисел";
          Storyboard storyboard = (Storyboard) this.FindResource((object) "Warning");
          storyboard.Begin((FrameworkElement) this.WarningTxt);
          return false;
        }
        int num3 = this.multipleDrawIndex;
        int num4 = this.multiplierIndex;
        switch (clickType)
        {
          case LotteryClickType.MultipleDraw:
            ++num3;
            break;
          case LotteryClickType.Multiplier:
            ++num4;
            break;
        }
        // Stepping past the last draw count or multiplier is refused silently, with no warning
        // shown.
        if (num3 >= Enumerable.Count<int>((IEnumerable<int>) LotteryDraws.Rapido2Draw.MultipleDraws) || num4 >= Enumerable.Count<int>((IEnumerable<int>) LotteryDraws.Rapido2Draw.Multiplier))
          return false;
        long num5 = LotteryMath.Factorial(num1) / (LotteryMath.Factorial(num1 - LotteryDraws.Rapido2Draw.MinCombinationLength1) * LotteryMath.Factorial(LotteryDraws.Rapido2Draw.MinCombinationLength1));
        long num6 = LotteryMath.Factorial(num2) / (LotteryMath.Factorial(num2 - LotteryDraws.Rapido2Draw.MinCombinationLength2) * LotteryMath.Factorial(LotteryDraws.Rapido2Draw.MinCombinationLength2));
        // Uses the same formula as GetSum, but with the candidate indices, so the check runs
        // before the change is applied.
        if ((Decimal) (num5 * num6 * (long) LotteryDraws.Rapido2Draw.MultipleDraws[num3] * (long) LotteryDraws.Rapido2Draw.Multiplier[num4]) * LotteryDraws.Rapido2Draw.MinPrice > NormeVoLimit.MaxTicketSum)
        {
          this.WarningTxt.Text = "Сумма билета" + Environment.NewLine + "не может превышать" + string.Format("{0:N0}р", (object) NormeVoLimit.MaxTicketSum);
          Storyboard storyboard = (Storyboard) this.FindResource((object) "Warning");
          storyboard.Begin((FrameworkElement) this.WarningTxt);
          return false;
        }
        // Any accepted manual change clears the auto-bet flag.
        LotteryCurrentGame.AutoBet = false;
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    private void Clean_MouseDown(object sender, MouseButtonEventArgs e) => this.Clean();

    /// <summary>
    /// Keeps the draw and multiplier choices and picks distinct random indices until each field
    /// reaches its minimum count. Random.Next excludes its upper bound, so indices stay within
    /// FieldSize. The loop needs FieldSize to be at least the minimum, or it never ends.
    /// </summary>
    public void RandomizeCombination()
    {
      this.Clean(true);
      Random random = new Random();
      List<int> intList = new List<int>();
      while (intList.Count < LotteryDraws.Rapido2Draw.MinCombinationLength1)
      {
        int index = random.Next(0, LotteryDraws.Rapido2Draw.FieldSize1);
        if (!intList.Contains(index))
        {
          intList.Add(index);
          this.checkBoxes1[index].IsChecked = new bool?(true);
        }
      }
      intList.Clear();
      while (intList.Count < LotteryDraws.Rapido2Draw.MinCombinationLength2)
      {
        int index = random.Next(0, LotteryDraws.Rapido2Draw.FieldSize2);
        if (!intList.Contains(index))
        {
          intList.Add(index);
          this.checkBoxes2[index].IsChecked = new bool?(true);
        }
      }
      // AutoBet is set only after all boxes are ticked. Ticking runs the checked handler, whose
      // AllowClick path sets AutoBet back to false.
      LotteryCurrentGame.AutoBet = true;
      this.GetSum();
    }

    private void Random_MouseDown(object sender, MouseButtonEventArgs e) => this.RandomizeCombination();

    private void CBChecked(object sender, RoutedEventArgs e)
    {
      // A rejected tick is reverted. That raises the unchecked handler, and GetSum then runs again
      // for the final state.
      if (!this.AllowClick(LotteryClickType.Field))
        ((CheckBox) sender).IsChecked = new bool?(false);
      this.GetSum();
    }

    private void CBUnChecked(object sender, RoutedEventArgs e) => this.GetSum();

    private void MultipleDrawMinus_MouseDown(object sender, MouseButtonEventArgs e)
    {
      // The minus buttons need only a lower-bound guard, because lowering an option can only lower
      // the price.
      if (this.multipleDrawIndex <= 0)
        return;
      --this.multipleDrawIndex;
      this.GetSum();
    }

    private void MultipleDrawPlus_MouseDown(object sender, MouseButtonEventArgs e)
    {
      // The plus buttons go through AllowClick, which checks both the upper index bound and the
      // price limit.
      if (!this.AllowClick(LotteryClickType.MultipleDraw))
        return;
      ++this.multipleDrawIndex;
      this.GetSum();
    }

    private void MultiplierMinus_MouseDown(object sender, MouseButtonEventArgs e)
    {
      if (this.multiplierIndex <= 0)
        return;
      --this.multiplierIndex;
      this.GetSum();
    }

    private void MultiplierPlus_MouseDown(object sender, MouseButtonEventArgs e)
    {
      if (!this.AllowClick(LotteryClickType.Multiplier))
        return;
      ++this.multiplierIndex;
      this.GetSum();
    }

    private void InfoBtn_MouseDown(object sender, MouseButtonEventArgs e)
    {
      // The dialog is kept in InfoDlg and shown modally, so this handler blocks until the dialog
      // closes.
      this.InfoDlg = new InfoDialog("Правила игры", "Как купить билет. \r\nВыберите 8 чисел в первом игровом поле и одно — во втором. Вы можете сделать это вручную или автоматически. Также вы можете отметить более одного числа во втором поле. Это будет развернутая ставка.\r\n\r\nКакие опции использовать. \r\n«Множитель» увеличивает ваш выигрыш (максимум — в 100 раз, не действует на суперприз). Также вы можете выбрать, в скольких розыгрышах участвует билет (максимум — 100 тиражей).\r\n\r\nЧто можно выиграть. \r\nУгадав 8 + 1 число, вы получите суперприз. Кроме того, в лотерее предусмотрены еще 4 категорий выигрыша.\r\n\r\nЗачем участвовать. \r\nМожно выигрывать в два раза чаще.");
      this.InfoDlg.ShowDialog();
    }
  }
}
