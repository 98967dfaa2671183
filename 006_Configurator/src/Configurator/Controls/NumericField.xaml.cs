/*
 * Shows an integer kept within a range set by SetRange, with two buttons that step it by one. Each
 * assignment to Value clamps it, writes it to valueTextBlock and raises OnChangeValue.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Configurator.Controls
{
    /// <summary>
    /// Логика взаимодействия для NumericField.xaml
    /// </summary>
    public partial class NumericField : UserControl
    {
        private int _value = 0;

        public event Action OnChangeValue;

        /// <summary>
        /// These are the lower and upper bounds. Both are 0 until SetRange runs, so any value
        /// assigned earlier clamps to 0.
        /// </summary>
        private int Up { get; set; }
        private int To { get; set; }

        public NumericField()
        {
            InitializeComponent();
        }

        public void SetRange(int up, int to)
        {
            if (up > to) throw new ArgumentException("NumericField wrong arguments");

            Up = up;
            To = to;

            if (Value < Up) Value = Up;
            if (Value > To) Value = To;
        }

        public int Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // With range 1..5, assigning 9 stores 5 and assigning -2 stores 1.
                if (_value < Up) _value = Up;
                if (_value > To) _value = To;
                valueTextBlock.Text = _value.ToString();
                if (OnChangeValue != null) OnChangeValue();
            }
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // At the bound this guard skips the setter, which would otherwise raise OnChangeValue
            // even though the value stays the same.
            if (Value < To) Value++;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (Value > Up) Value--;
        }
    }
}
