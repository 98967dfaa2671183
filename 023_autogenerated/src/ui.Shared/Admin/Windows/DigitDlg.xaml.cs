/*
 * A modal dialog for picking a non-negative count with ±1, ±10 and ±100 buttons. The number lives
 * only as the label's text, and Value parses it on every read. OK sets DialogResult to true.
 * Cancel resets Value to 0 and closes without a result, so ShowDialog returns false.
 */
using System;
using System.Windows;

namespace ui.Shared.Admin.Windows
{
	/// <summary>
	/// Логика взаимодействия для DigitDlg.xaml
	/// </summary>
	public partial class DigitDlg : Window
	{
		public int Value
		{
			get
			{
				int value = 0;
				// Text that fails to parse reads as 0.
				int.TryParse(ValueLbl.Content.ToString(), out value);
				return value;
			}
			set
			{
				ValueLbl.Content = value.ToString();
			}
		}

		public DigitDlg(string caption, int value)
		{
			InitializeComponent();

			Caption.Content = caption;
			Value = value;
		}

		private void button_CancelClick(object sender, RoutedEventArgs e)
		{
			// Zeroing the value as well means a caller that reads Value after cancel gets 0.
			Value = 0;
			Close();
		}

		private void button_OKClick(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}

		private void buttonDecrement100_Click(object sender, RoutedEventArgs e)
		{
			// Decrements clamp at zero: 150 becomes 50, while 100 or 40 become 0.
			if (Value - 100 > 0)
			{
				Value -= 100;
			}
			else
			{
				Value = 0;
			}
		}

		private void buttonDecrement10_Click(object sender, RoutedEventArgs e)
		{
			if (Value - 10 > 0)
			{
				Value -= 10;
			}
			else
			{
				Value = 0;
			}
		}

		private void buttonDecrement1_Click(object sender, RoutedEventArgs e)
		{
			if (Value - 1 > 0)
			{
				Value -= 1;
			}
			else
			{
				Value = 0;
			}
		}

		private void buttonIncrement1_Click(object sender, RoutedEventArgs e)
		{
			// Increments add the step to the parsed value; for example, 5 becomes 6, 15 or 105.
			if (Value + 1 < Int32.MaxValue)
			{
				Value += 1;
			}
			else
			{
				Value = Int32.MaxValue;
			}
		}

		private void buttonIncrement10_Click(object sender, RoutedEventArgs e)
		{
			if (Value + 10 < Int32.MaxValue)
			{
				Value += 10;
			}
			else
			{
				Value = Int32.MaxValue;
			}
		}

		private void buttonIncrement100_Click(object sender, RoutedEventArgs e)
		{
			if (Value + 100 < Int32.MaxValue)
			{
				Value += 100;
			}
			else
			{
				Value = Int32.MaxValue;
			}
		}
	}
}
