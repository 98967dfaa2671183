using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BellaTro.Draws;
using BellaTro.Enums;
using BellaTro.Static;
using GUIModel.Model;
using ui.advert.NormeVo.Controls.Windows;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.advert.NormeVo
{
	/// <summary>
	/// Страница числовой лотереи: выбор чисел поля, тираж, количество тиражей и множитель, случайная комбинация, правила.
	/// Комбинация — числа через '#'
	/// </summary>
	public class NumbersGamePage : Page, ILotteryPage
	{
		private readonly LotoDraw draw;
		private readonly int minNumbers;
		private readonly int maxNumbers;
		private readonly string rules;
		private readonly ToggleButton[] numbers;
		private readonly ComboBox drawsCombo = new ComboBox { FontSize = 20, Margin = new Thickness(5) };
		private readonly TextBlock drawsCountText = Text(20);
		private readonly TextBlock multiplierText = Text(20);
		private readonly TextBlock sumText = Text(24);
		private int multipleDrawIndex;
		private int multiplierIndex;

		public event Action<NormeVoControlButton> onControlButtonClick;

		public event Action<NavigationBarButton> OnNavigationBarButtonClick;

		public event Action<ControlButton> OnControlButtonClick;

		public event Action<GUIElement> OnUIElementClick;

		/// <param name="draw">Текущий тираж игры</param>
		/// <param name="otherDraws">Следующие тиражи, если продаются</param>
		/// <param name="fieldSize">Чисел в поле</param>
		/// <param name="minNumbers">Сколько чисел выбрать самое меньшее</param>
		/// <param name="maxNumbers">Сколько чисел выбрать самое большее</param>
		/// <param name="rules">Правила игры</param>
		public NumbersGamePage(LotoDraw draw, Dictionary<long, DateTime> otherDraws, int fieldSize, int minNumbers, int maxNumbers, string rules)
		{
			this.draw = draw;
			this.minNumbers = minNumbers;
			this.maxNumbers = maxNumbers;
			this.rules = rules;

			var logo = new Image { Height = 80 };
			LoteryImageLoader.SetImage(logo, "logos//" + draw.Image, Visibility.Visible, false);

			var field = new UniformGrid { Columns = fieldSize > 12 ? 10 : 6, Margin = new Thickness(10) };
			numbers = Enumerable.Range(1, fieldSize).Select(n => new ToggleButton { Content = n.ToString(), FontSize = 22, MinWidth = 56, MinHeight = 56, Margin = new Thickness(3) }).ToArray();
			foreach (ToggleButton number in numbers)
			{
				number.Click += Number_Click;
				field.Children.Add(number);
			}

			drawsCombo.Items.Add(new ComboBoxItem { Tag = draw.DrawNumber, Content = string.Format("Тираж №{0} {1:d}", draw.DrawNumber, draw.DrawTime) });
			if (otherDraws != null)
			{
				foreach (KeyValuePair<long, DateTime> other in otherDraws.Where(d => d.Key != draw.DrawNumber))
				{
					drawsCombo.Items.Add(new ComboBoxItem { Tag = other.Key, Content = string.Format("Тираж №{0} {1:d}", other.Key, other.Value) });
				}
			}
			drawsCombo.SelectedIndex = 0;
			drawsCombo.SelectionChanged += (sender, e) => LotteryCurrentGame.AutoBet = false;

			var options = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
			options.Children.Add(drawsCombo);
			options.Children.Add(Text(20, "Тиражей:"));
			options.Children.Add(Button("-", (s, e) => Step(ref multipleDrawIndex, -1, draw.MultipleDraws.Length)));
			options.Children.Add(drawsCountText);
			options.Children.Add(Button("+", (s, e) => Step(ref multipleDrawIndex, 1, draw.MultipleDraws.Length)));
			options.Children.Add(Text(20, "Множитель:"));
			options.Children.Add(Button("-", (s, e) => Step(ref multiplierIndex, -1, draw.Multiplier.Length)));
			options.Children.Add(multiplierText);
			options.Children.Add(Button("+", (s, e) => Step(ref multiplierIndex, 1, draw.Multiplier.Length)));

			var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
			buttons.Children.Add(Button("Назад", (s, e) => ControlButtonClick(NormeVoControlButton.Back)));
			buttons.Children.Add(Button("Случайно", (s, e) => RandomizeCombination()));
			buttons.Children.Add(Button("Очистить", (s, e) => Clean()));
			buttons.Children.Add(Button("Правила", (s, e) => ShowRules()));
			buttons.Children.Add(Button("Далее", Next_Click));

			var page = new StackPanel();
			page.Children.Add(logo);
			page.Children.Add(Text(22, string.Format("Выберите от {0} до {1} чисел", minNumbers, maxNumbers)));
			page.Children.Add(field);
			page.Children.Add(options);
			page.Children.Add(sumText);
			page.Children.Add(buttons);
			Content = new ScrollViewer { Content = page, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };

			if (LotteryCurrentGame.Game == draw.Game && !string.IsNullOrEmpty(LotteryCurrentGame.Combination))
			{
				foreach (string n in LotteryCurrentGame.Combination.Split('#'))
				{
					int number;
					if (int.TryParse(n, out number) && number >= 1 && number <= fieldSize)
					{
						numbers[number - 1].IsChecked = true;
					}
				}
			}
			GetSum();
		}

		public LotterySound Sound { get; private set; }

		public InfoDialog InfoDlg { get; set; }

		public string Combination
		{
			get { return string.Join("#", numbers.Where(n => n.IsChecked == true).Select(n => n.Content.ToString())); }
		}

		public decimal CombinationCost { get; private set; }

		public long DrawNumber
		{
			get { return (long)((ComboBoxItem)drawsCombo.SelectedItem).Tag; }
		}

		public int DrawsCount
		{
			get { return draw.MultipleDraws[multipleDrawIndex]; }
		}

		public int Multiplier
		{
			get { return draw.Multiplier[multiplierIndex]; }
		}

		/// <summary>
		/// Случайная комбинация из наименьшего числа чисел
		/// </summary>
		public void RandomizeCombination()
		{
			foreach (ToggleButton number in numbers)
			{
				number.IsChecked = false;
			}
			var random = new Random();
			foreach (ToggleButton number in numbers.OrderBy(n => random.Next()).Take(minNumbers))
			{
				number.IsChecked = true;
			}
			LotteryCurrentGame.AutoBet = true;
			GetSum();
		}

		private int Count
		{
			get { return numbers.Count(n => n.IsChecked == true); }
		}

		private void Number_Click(object sender, RoutedEventArgs e)
		{
			var number = (ToggleButton)sender;
			if (number.IsChecked == true && Count > maxNumbers)
			{
				number.IsChecked = false;
				PlaySound(LotterySound.Unactive);
				return;
			}
			LotteryCurrentGame.AutoBet = false;
			PlaySound(number.IsChecked == true ? LotterySound.Select : LotterySound.Deselect);
			GetSum();
		}

		private void Step(ref int index, int step, int length)
		{
			if (index + step >= 0 && index + step < length)
			{
				index += step;
				LotteryCurrentGame.AutoBet = false;
				PlaySound(step > 0 ? LotterySound.Plus : LotterySound.Minus);
				GetSum();
			}
		}

		private void Clean()
		{
			foreach (ToggleButton number in numbers)
			{
				number.IsChecked = false;
			}
			multipleDrawIndex = multiplierIndex = 0;
			PlaySound(LotterySound.Clean);
			GetSum();
		}

		/// <summary>
		/// Билет стоит цену тиража на каждый тираж и множитель, когда выбрано от наименьшего до наибольшего числа чисел
		/// </summary>
		private void GetSum()
		{
			drawsCountText.Text = DrawsCount.ToString();
			multiplierText.Text = Multiplier.ToString();
			int count = Count;
			CombinationCost = count >= minNumbers && count <= maxNumbers ? draw.MinPrice * DrawsCount * Multiplier : 0;
			sumText.Text = CombinationCost > 0 ? string.Format("Стоимость билета: {0:N0} Р", CombinationCost) : string.Empty;
		}

		private void Next_Click(object sender, RoutedEventArgs e)
		{
			if (CombinationCost > 0 && CombinationCost <= NormeVoLimit.MaxTicketSum)
			{
				ControlButtonClick(NormeVoControlButton.Next);
			}
			else
			{
				PlaySound(LotterySound.Unactive);
			}
		}

		private void ShowRules()
		{
			InfoDlg = new InfoDialog("Правила игры", rules);
			InfoDlg.ShowDialog();
		}

		private void PlaySound(LotterySound sound)
		{
			Sound = sound;
			ControlButtonClick(NormeVoControlButton.PlaySound);
		}

		private void ControlButtonClick(NormeVoControlButton button)
		{
			if (onControlButtonClick != null)
			{
				onControlButtonClick(button);
			}
		}

		private static Button Button(string text, RoutedEventHandler click)
		{
			var button = new Button { Content = text, FontSize = 20, Margin = new Thickness(5), Padding = new Thickness(15, 8, 15, 8) };
			button.Click += click;
			return button;
		}

		private static TextBlock Text(double size, string text = "")
		{
			return new TextBlock { Text = text, FontSize = size, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5) };
		}
	}
}
