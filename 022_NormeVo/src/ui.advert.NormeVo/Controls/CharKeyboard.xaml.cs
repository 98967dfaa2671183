/*
 * Forwards each button press on the on-screen keyboard as its Tag text through OnKeyboardClick, on
 * preview mouse down; the constructor sets the delete key's caption.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BellaTro;
using GUIModel.Model;

namespace ui.advert.NormeVo.Controls
{
    /// <summary>
    /// Логика взаимодействия для CharKeyboard.xaml
    /// </summary>
    public partial class CharKeyboard : UserControl
    {
        public event Action<string> OnKeyboardClick;

		public CharKeyboard()
		{
			InitializeComponent();
            DeleteText.Text = "<";
		}

        private void Button_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var b = sender as Button;
            if (b != null)
            {
                // Non-Button senders and an event with no subscribers are ignored.
                if(OnKeyboardClick != null)
                OnKeyboardClick(b.Tag.ToString());
            }
        }
        
    }
}
