/*
 * Raises OnKeyboardClick with the pressed button's Tag as text, on the tunnelling preview
 * mouse-down, so subscribers hear any mouse button before the button handles it.
 */
namespace ui.advert.NormeVo.Controls
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class DigitKeyboard : UserControl
    {
        private Action<string> onKeyboardClick;

        public event Action<string> OnKeyboardClick
        {
            add { this.onKeyboardClick += value; }
            remove { this.onKeyboardClick -= value; }
        }

        public DigitKeyboard()
        {
            this.InitializeComponent();
        }

        private void Button_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                // With no subscribers, presses are ignored.
                if (this.onKeyboardClick != null)
                {
                    // Each button needs a non-null Tag, or ToString throws.
                    this.onKeyboardClick(button.Tag.ToString());
                }
            }
        }
    }
}
