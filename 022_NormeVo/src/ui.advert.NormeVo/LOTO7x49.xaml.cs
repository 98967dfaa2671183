/*
 * Drives a page where the player marks numbers on a 49-box grid, picks a draw, a multiple-draw
 * count and a multiplier, and sees the ticket price. The constructor builds the draw list and can
 * restore a saved game from LotteryCurrentGame. Every change to the marks or the two indexes goes
 * through GetSum, which recomputes combinationCost and refreshes the labels and button opacities.
 * The plus buttons and newly checked boxes are first tested by AllowClick, which prices the state
 * after the click and refuses it if that price would pass NormeVoLimit.MaxTicketSum. Navigation
 * and sound requests leave the page only through onControlButtonClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using BellaTro.Static;
using BellaTro.Enums;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Action = System.Action;
using GUIModel.Model;
using ui.Shared;
using ui.advert.NormeVo.Helpers;

namespace ui.advert.NormeVo
{
	/// <summary>
	/// Interaction logic for Loto7x49.xaml
	/// </summary>
	public partial class Loto7x49 : Page, ILotteryPage
	{
		/// <summary>
		/// This event is the one the page actually raises, through ControlButtonClick; the `new`
		/// modifier hides a base-class member of the same name.
		/// </summary>
		public new event Action<NormeVoControlButton> onControlButtonClick;

		public LotterySound Sound { get; private set; }
		/// <summary>
		/// The sound is stored before the event is raised, so a listener handling PlaySound can
		/// read it from the Sound property.
		/// </summary>
		private void PlaySound(LotterySound sound)
		{
			Sound = sound;
			ControlButtonClick(NormeVoControlButton.PlaySound);
		}

		#region Construct
		public Loto7x49()
		{
			InitializeComponent();
			LoteryImageLoader.SetImage(GameImg, "logos//Loto7x49.png", Visibility.Visible, false);
			LoteryImageLoader.SetImage(LogoImg, "button//Logo.png", Visibility.Visible, false);
			LoteryImageLoader.SetImage(ExitImg, "button//Back.png", Visibility.Visible, false);
			LoteryImageLoader.SetImage(RandomImg, "button//Random.png", Visibility.Visible, false);
			LoteryImageLoader.SetImage(CleanImg, "button//Clean.png", Visibility.Visible, false);

			combinationCost = 0;
			multipleDrawIndex = multiplierIndex = 0;

			MultipleDrawTxt.Text = LotteryDraws.Loto7x49Draw.MultipleDraws[multipleDrawIndex].ToString();
			MultiplierTxt.Text = LotteryDraws.Loto7x49Draw.Multiplier[multiplierIndex].ToString();

			// Array position i holds the box for number i + 1; the restore code and
			// RandomizeCombination both index the grid through this order.
			checkBoxes = new CheckBox[]{ 	cb_1, 	cb_2, 	cb_3, 	cb_4, 	cb_5, 	cb_6, 	cb_7,
											cb_8, 	cb_9,  cb_10,	cb_11,	cb_12, 	cb_13, 	cb_14,
											cb_15,  cb_16,  cb_17,  cb_18,  cb_19,	cb_20,	cb_21,
											cb_22,  cb_23,  cb_24,  cb_25,  cb_26,	cb_27,  cb_28,
											cb_29,	cb_30,  cb_31,  cb_32,  cb_33,  cb_34,	cb_35,
											cb_36,  cb_37,  cb_38,  cb_39,  cb_40,  cb_41,  cb_42,
											cb_43,	cb_44,  cb_45,	cb_46,  cb_47,	cb_48,  cb_49
			};
			// The first combo item is always the current draw, and its Tag holds the draw number
			// that DrawNumber later casts back to long.
			var item = new ComboBoxItem() { Tag = LotteryDraws.Loto7x49Draw.DrawNumber };
			var sp = new StackPanel() { Orientation = Orientation.Vertical };
			sp.Children.Add(new TextBlock() { Text = "Тираж №" + LotteryDraws.Loto7x49Draw.DrawNumber.ToString() });
			sp.Children.Add(new TextBlock() { Text = LotteryDraws.Loto7x49Draw.DrawTime.ToShortDateString() });
			item.Content = sp;
			DrawsCombo.Items.Add(item);

			DrawsCombo.SelectedIndex = 0;
			if (LotteryDraws.Loto7x49Draw.OtherDraws != null && LotteryDraws.Loto7x49Draw.OtherDraws.Count > 0)
			{
				foreach (var draw in LotteryDraws.Loto7x49Draw.OtherDraws)
				{
					bool add = true;
					// Draws are compared by the string form of their Tag, so a draw already
					// listed, including the current one, is not added twice.
					foreach (ComboBoxItem t in DrawsCombo.Items)
					{
						if (t.Tag.ToString() == draw.Key.ToString())
						{
							add = false;
							break;
						}
					}
					if (add)
					{
						item = new ComboBoxItem() { Tag = draw.Key };
						sp = new StackPanel() { Orientation = Orientation.Vertical };
						sp.Children.Add(new TextBlock() {Text="Тираж №" + draw.Key,
							FontWeight = FontWeights.Regular, FontFamily = new FontFamily("Roboto"),
							FontSize = 19, TextWrapping = TextWrapping.NoWrap });
						sp.Children.Add(new TextBlock() {Text=draw.Value.ToShortDateString(),
							FontWeight = FontWeights.Regular, FontFamily = new FontFamily("Roboto"),
							FontSize = 19, TextWrapping = TextWrapping.NoWrap });
					
						item.Content = sp;
						DrawsCombo.Items.Add(item);
					}
				}
			}
			// The handler is attached after the default selection is set, so that selection does
			// not clear AutoBet; restoring a saved draw further down does go through the handler.
			DrawsCombo.SelectionChanged += ComboBoxChanged;

			if (LotteryCurrentGame.Game == NormeVoGame.Loto7x49 && !string.IsNullOrEmpty(LotteryCurrentGame.Combination))
			{
				// A saved combination is numbers joined by '#', for example "3#17#42", which
				// checks boxes at indexes 2, 16 and 41; parts that are not integers are skipped.
				string[] comb = LotteryCurrentGame.Combination.Split('#');
				int index;
				foreach (string s in comb)
				{
					if (Int32.TryParse(s, out index))
					{
						checkBoxes[index - 1].IsChecked = true;
					}
				}
				// These loops turn the saved draw count and multiplier values back into indexes
				// into the option arrays; if no value matches, the index stays 0.
				for (int i = 0; i < LotteryDraws.Loto7x49Draw.MultipleDraws.Count(); i++)
				{
					if (LotteryDraws.Loto7x49Draw.MultipleDraws[i] == LotteryCurrentGame.DrawsCount)
					{
						multipleDrawIndex = i;
						MultipleDrawTxt.Text = LotteryDraws.Loto7x49Draw.MultipleDraws[multipleDrawIndex].ToString();
					}
				}
				for (int i = 0; i < LotteryDraws.Loto7x49Draw.Multiplier.Count(); i++)
				{
					if (LotteryDraws.Loto7x49Draw.Multiplier[i] == LotteryCurrentGame.Multiplier)
					{
						multiplierIndex = i;
						MultipleDrawTxt.Text = LotteryDraws.Loto7x49Draw.Multiplier[multiplierIndex].ToString();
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
			// The price and button states are computed once, after any restored marks and indexes
			// are in place.
			GetSum();
		}
		#endregion
		#region Properties
		/// <summary>
		/// The draw count and multiplier returned through the out parameters are discarded; only
		/// the number string is used.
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
			get
			{
				return combinationCost;
			}
		}

		public long DrawNumber
		{
			get
			{
				var item = (ComboBoxItem)DrawsCombo.Items[DrawsCombo.SelectedIndex];
				return (long)item.Tag;
			}
		}

		public int Multiplier
		{
			get
			{
				return LotteryDraws.Loto7x49Draw.Multiplier[multiplierIndex];
			}
		}

		public int DrawsCount
		{
			get
			{
				return LotteryDraws.Loto7x49Draw.MultipleDraws[multipleDrawIndex];
			}
		}
		#endregion
		#region Defined members

		public event Action<NavigationBarButton> OnNavigationBarButtonClick;
		public event Action<ControlButton> OnControlButtonClick;
		public event Action<GUIElement> OnUIElementClick;
		private void ControlButtonClick(NormeVoControlButton cb)
		{
			if (onControlButtonClick != null)
			{
				onControlButtonClick(cb);
			}
		}
		#endregion
		#region Buttons
		private void Next_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// These are the same checks GetSum uses to show the sum and set Next to full opacity,
			// so a click on a dimmed Next button does nothing.
			if (CombinationCost > 0 && CombinationCost <= NormeVoLimit.MaxTicketSum
				 && !string.IsNullOrEmpty(Combination) && DrawsCount > 0 && Multiplier > 0)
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
			LotteryCurrentGame.AutoBet = false;
		}

		/// <summary>
		/// With onlyFields set, only the marks are cleared and the draw count and multiplier stay
		/// as they are; RandomizeCombination relies on this.
		/// </summary>
		private void Clean(bool onlyFields = false)
		{
			if (!onlyFields)
			{
				multipleDrawIndex = 0;
				MultipleDrawTxt.Text = LotteryDraws.Loto7x49Draw.MultipleDraws[multipleDrawIndex].ToString();
				multiplierIndex = 0;
				MultiplierTxt.Text = LotteryDraws.Loto7x49Draw.Multiplier[multiplierIndex].ToString();
			}
			foreach (CheckBox cb in checkBoxes)
			{
				cb.IsChecked = false;
			}
			GetSum();
		}
		#endregion

		#region Logic
		private CheckBox[] checkBoxes;

		private decimal combinationCost;
		private int multipleDrawIndex;
		private int multiplierIndex;

		/// <summary>
		/// Builds the string from checked boxes in grid order, using each box's Content, so the
		/// numbers come out ascending, for example "5#12#49"; if any step throws, the result is
		/// empty and both counts are 0.
		/// </summary>
		private string GetCombination(out int drawsCount, out int multiplier)
		{
			try
			{
				drawsCount = LotteryDraws.Loto7x49Draw.MultipleDraws[multipleDrawIndex];
				multiplier = LotteryDraws.Loto7x49Draw.Multiplier[multiplierIndex];

				string combination = string.Empty;
				int selCount = 0;
				foreach (var x in checkBoxes)
				{
					if (x.IsChecked == true)
					{
						combination += "#" + x.Content.ToString();
						selCount++;
					}
				}
				return combination.TrimStart('#');
			}
			catch
			{
				drawsCount = multiplier = 0;
				return string.Empty;
			}
		}

		/// <summary>
		/// Resets the sum panel, warning and Next button to hidden or dimmed first, and only turns
		/// them back on when a valid price is found below.
		/// </summary>
		private void GetSum()
		{
			// The jackpot is shown only when exactly one jackpot value exists and it is positive.
			if (LotteryDraws.Loto7x49Draw.Jackpot.Length == 1 && LotteryDraws.Loto7x49Draw.Jackpot[0] > 0)
			{
				JackpotTxt.Text = string.Format("Суперприз\n{0:N0} Р", LotteryDraws.Loto7x49Draw.Jackpot[0]);
			}
			else
			{
				JackpotTxt.Text = string.Empty;
			}
			SumPnl.Visibility = WarningTxt.Visibility = Visibility.Hidden;
			NextBtn.Opacity = 0.6;

			// Minus and plus buttons are dimmed at 0.6 when their index sits at the first or last
			// option.
			if (multipleDrawIndex == 0)
			{
				MultipleDrawMinusBtn.Opacity = 0.6;
			}
			else
			{
				MultipleDrawMinusBtn.Opacity = 1;
			}
			if (multipleDrawIndex == LotteryDraws.Loto7x49Draw.MultipleDraws.Length - 1)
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
			if (multiplierIndex == LotteryDraws.Loto7x49Draw.Multiplier.Length - 1)
			{
				MultiplierPlusBtn.Opacity = 0.6;
			}
			else
			{
				MultiplierPlusBtn.Opacity = 1;
			}

			MultiplierTxt.Text = LotteryDraws.Loto7x49Draw.Multiplier[multiplierIndex].ToString();
			MultipleDrawTxt.Text = LotteryDraws.Loto7x49Draw.MultipleDraws[multipleDrawIndex].ToString();

			combinationCost = 0;
			int fieldsCount = checkBoxes.Where(x => x.IsChecked == true).Count();
			// Fewer marks than the minimum leave combinationCost at 0, which keeps Next dimmed and
			// the Next handler blocked.
			if (fieldsCount < LotteryDraws.Loto7x49Draw.MinCombinationLength)
			{
				return;
			}

			// The number of tickets is the binomial coefficient C(n, k) with n marked numbers and
			// k the minimum length; for example, with k = 7 and 9 marks, 9! / (2! · 7!) = 36.
			long combinations = LotteryMath.Factorial(fieldsCount) / (LotteryMath.Factorial(fieldsCount - LotteryDraws.Loto7x49Draw.MinCombinationLength)
														 * LotteryMath.Factorial(LotteryDraws.Loto7x49Draw.MinCombinationLength));
			// Price is combinations × draw count × multiplier × MinPrice; with 36 combinations, 2
			// draws and multiplier 1 this is 72 × MinPrice.
			combinationCost = (decimal)(combinations * LotteryDraws.Loto7x49Draw.MultipleDraws[multipleDrawIndex]
				* LotteryDraws.Loto7x49Draw.Multiplier[multiplierIndex]) * LotteryDraws.Loto7x49Draw.MinPrice;
			if (combinationCost > 0 && combinationCost <= NormeVoLimit.MaxTicketSum)
			{
				SumTxt.Text = string.Format("{0:N0} Р", combinationCost);
				SumPnl.Visibility = Visibility.Visible;
				NextBtn.Opacity = 1;
			}
		}

		/// <summary>
		/// Prices the state the click would produce rather than the current one, and returns false
		/// to block it; on true it also marks the bet as manual.
		/// </summary>
		private bool AllowClick(LotteryClickType clickType)
		{
			try
			{
				// Fewer marks than the minimum are priced as if the minimum were marked, so a
				// partial grid is still tested against the limit.
				int fieldsCount = checkBoxes.Where(x => x.IsChecked == true).Count();
				if (fieldsCount < LotteryDraws.Loto7x49Draw.MinCombinationLength)
				{
					fieldsCount = LotteryDraws.Loto7x49Draw.MinCombinationLength;
				}
				if (fieldsCount > LotteryDraws.Loto7x49Draw.MaxCombinationLength)
				{
					WarningTxt.Text = "Выбрано масимально допустимое"
						+ Environment.NewLine + "количество чисел";
					((Storyboard)FindResource("Warning")).Begin(WarningTxt);
					return false;
				}
				// Local copies are incremented so the trial does not change the real indexes; the
				// caller increments them only when true is returned.
				int md = multipleDrawIndex;
				int ti = multiplierIndex;

				switch (clickType)
				{
					case LotteryClickType.MultipleDraw:
						md++;
						break;
					case LotteryClickType.Multiplier:
						ti++;
						break;
					case LotteryClickType.Field:
						break;
				}
				// Stepping past the last option is refused silently, without a warning.
				if (md >= LotteryDraws.Loto7x49Draw.MultipleDraws.Count()
					|| ti >= LotteryDraws.Loto7x49Draw.Multiplier.Count())
				{
					return false;
				}
				long combinations = LotteryMath.Factorial(fieldsCount) / (LotteryMath.Factorial(fieldsCount - LotteryDraws.Loto7x49Draw.MinCombinationLength)
																			* LotteryMath.Factorial(LotteryDraws.Loto7x49Draw.MinCombinationLength));
				// Uses the same formula as GetSum, but with the trial indexes.
				if ((decimal)(combinations * LotteryDraws.Loto7x49Draw.MultipleDraws[md]
				* LotteryDraws.Loto7x49Draw.Multiplier[ti]) * LotteryDraws.Loto7x49Draw.MinPrice > NormeVoLimit.MaxTicketSum)
				{
					WarningTxt.Text = "Сумма билета"
						+ Environment.NewLine + "не может превышать"
						+ string.Format("{0:N0}р", NormeVoLimit.MaxTicketSum);
					((Storyboard)FindResource("Warning")).Begin(WarningTxt);
					return false;
				}
				LotteryCurrentGame.AutoBet = false;
				return true;
			}
			catch (Exception)
			{
				return false;
			}

		}
		#endregion
		#region Helpers
		private void Clean_MouseDown(object sender, MouseButtonEventArgs e)
		{
			Clean();
		}

		/// <summary>
		/// Picks MinCombinationLength distinct indexes in the range 0 to FieldSize - 1, retrying on
		/// duplicates, and checks those boxes.
		/// </summary>
		public void RandomizeCombination()
		{
			Clean(true);

			Random rand = new Random();
			List<int> listRandom = new List<int>();
			while (listRandom.Count < LotteryDraws.Loto7x49Draw.MinCombinationLength)
			{
				var num = rand.Next(0, LotteryDraws.Loto7x49Draw.FieldSize);
				if (!listRandom.Contains(num))
				{
					listRandom.Add(num);
					checkBoxes[num].IsChecked = true;
				}
			}
			// AutoBet is set only after all boxes are checked, so it stays true even if the
			// checking steps cleared it.
			LotteryCurrentGame.AutoBet = true;
			GetSum();
		}

		private void Random_MouseDown(object sender, MouseButtonEventArgs e)
		{
			RandomizeCombination();
		}

		/// <summary>
		/// A refused box is unchecked again, and GetSum then runs for either outcome.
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
		/// Lowering an index only checks the lower bound and skips AllowClick.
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
		/// The index moves only after AllowClick confirms the next option exists and stays within
		/// the ticket limit.
		/// </summary>
		private void MultipleDrawPlus_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (AllowClick(LotteryClickType.MultipleDraw))
			{
				multipleDrawIndex++;
				GetSum();
			}
		}

		private void MultiplierMinus_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (multiplierIndex > 0)
			{
				multiplierIndex--;
				GetSum();
			}
		}

		private void MultiplierPlus_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (AllowClick(LotteryClickType.Multiplier))
			{
				multiplierIndex++;
				GetSum();
			}
		}
		#endregion
	}

}
