/*
 * Runs an on-screen keyboard with a Russian layout (alphabet row 0) and an English layout (row 1),
 * and sends the text of each pressed key through KeyboardClick. Caps and shift toggles change the
 * letter case of the alphabet array itself, and Fill then copies the chosen row onto the key
 * buttons. Button presses, the public setters and the constructor all change state first and then
 * call LowerUpper or Fill to redraw the keys.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ui.Shared.Controls
{
    /// <summary>
    /// Interaction logic for KeyboardControl.xaml
    /// </summary>
    public partial class KeyboardControl : UserControl
    {
        public event Action<string> KeyboardClick;
        /// <summary>
        /// Holds two rows of 35 characters each. Columns 0–13, 14–24 and 25–34 feed the three
        /// button rows in Fill, so any change in length must match those assignments.
        /// </summary>
        private char[,] alphabet;

        /// <summary>
        /// Shift is one-shot: button_MouseDown clears it after a character key. Caps stays on until
        /// it is toggled again.
        /// </summary>
        private bool capsEnable;
        private bool shiftEnable;

        /// <summary>
        /// Fill only checks for "Eng", so any other value selects the Russian row.
        /// </summary>
        private string currentLanguage;

        public KeyboardControl()
        {
            InitializeComponent();
            // Caps starts on, so the first LowerUpper call shows upper-case keys.
            capsEnable = true;
            currentLanguage = "Eng";
            alphabet = new char[,] {
                    { 'ё', 'й', 'ц', 'к', 'у', 'е', 'н', 'г', 'ш', 'щ', 'з', 'х', 'ъ', '=',
                        'ф', 'ы', 'в', 'а', 'п', 'р', 'о', 'л', 'д', 'ж', 'э',
                        'я', 'ч', 'с', 'м', 'и', 'т', 'ь', 'б', 'ю', '.' },
                    { '@', 'q', 'w', 'e', 'r', 't', 'y', 'u', 'i', 'o', 'p', '[', ']', '%',
                        'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 'l', ';', '\'',
                        'z', 'x', 'c', 'v', 'b', 'n', 'm', ',', '.', '\\' } };
            LowerUpper();
        }

        /// <summary>
        /// Set is caps lock
        /// </summary>
        public bool IsCapsLock
        {
            set
            {
                if (value)
                {
                    capsEnable = true;
                    // Only the case is refreshed here; LowerUpper redraws the keys through Fill.
                    LowerUpper();
                }
                else
                {
                    capsEnable = false;
                    LowerUpper();
                }
            }
        }

        /// <summary>
        /// Set is Rus
        /// </summary>
        public bool IsRus
        {
            set
            {
                if (value == true)
                    currentLanguage = "Рус";
                else
                    currentLanguage = "Eng";
                Fill();
            }
        }

        /// <summary>
        /// Is visible Enter button
        /// </summary>
        public bool IsVisibleEnterButton 
        { 
            set 
            {
                // Hidden keeps the button's layout space, so the other keys do not shift.
                if (value)
                    b_enter.Visibility = System.Windows.Visibility.Visible;
                else
                    b_enter.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void button_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
                return;
            if (button == ruseng)
            {
                // The toggle button shows the language it switches to, because Fill labels it with
                // the opposite language. Reading its content therefore swaps layouts.
                currentLanguage = ruseng.Content.ToString();
                Fill();
            }
            else if (button == caps)
            {
                capsEnable = !capsEnable;
                LowerUpper();
            }
            else if (button == shift)
            {
                shiftEnable = !shiftEnable;
                LowerUpper();
            }
            else if (button == space)
            {
                if (KeyboardClick != null)
                    KeyboardClick.Invoke(" ");
            }
            else if (button == b_enter)
            {
                // Enter is reported as the word "enter", not as a newline character.
                if (KeyboardClick != null)
                    KeyboardClick.Invoke("enter");
            }
            else
            {
                // The key's content is the character Fill put there, already in the current case.
                if (KeyboardClick != null)
                    KeyboardClick.Invoke(button.Content.ToString());
                if (shiftEnable)
                {
                    shiftEnable = false;
                    LowerUpper();
                }
            }
        }

        private void LowerUpper()
        {
            // Keys are upper case when exactly one of caps and shift is on. For example, caps on
            // and shift on gives lower case, while caps on and shift off gives upper case.
            if (capsEnable && shiftEnable ||
                    !capsEnable && !shiftEnable)
            {
                // The array is rewritten in place, so the case carries across later language
                // switches. Characters without case are left unchanged.
                for (int i = 0; i < alphabet.GetLength(0); i++)
                    for (int j = 0; j < alphabet.GetLength(1); j++)
                        alphabet[i, j] = Char.ToLower(alphabet[i, j]);
            }
            else
            {
                for (int i = 0; i < alphabet.GetLength(0); i++)
                    for (int j = 0; j < alphabet.GetLength(1); j++)
                        alphabet[i, j] = Char.ToUpper(alphabet[i, j]);
            }
            Fill();
        }

        private void Fill()
        {
            // Selects the alphabet row: English is row 1 and Russian is row 0.
            int raw;
            if (currentLanguage == "Eng")
            {
                raw = 1;
                // The toggle shows the other language, which button_MouseDown reads to switch.
                ruseng.Content = "Рус";
            }
            else
            {
                raw = 0;
                ruseng.Content = "Eng";
            }
            b10.Content = alphabet[raw, 0];
            b11.Content = alphabet[raw, 1];
            b12.Content = alphabet[raw, 2];
            b13.Content = alphabet[raw, 3];
            b14.Content = alphabet[raw, 4];
            b15.Content = alphabet[raw, 5];
            b16.Content = alphabet[raw, 6];
            b17.Content = alphabet[raw, 7];
            b18.Content = alphabet[raw, 8];
            b19.Content = alphabet[raw, 9];
            b110.Content = alphabet[raw, 10];
            b111.Content = alphabet[raw, 11];
            b112.Content = alphabet[raw, 12];
            b113.Content = alphabet[raw, 13];

            // The second button row starts at column 14.
            b21.Content = alphabet[raw, 14];
            b22.Content = alphabet[raw, 15];
            b23.Content = alphabet[raw, 16];
            b24.Content = alphabet[raw, 17];
            b25.Content = alphabet[raw, 18];
            b26.Content = alphabet[raw, 19];
            b27.Content = alphabet[raw, 20];
            b28.Content = alphabet[raw, 21];
            b29.Content = alphabet[raw, 22];
            b210.Content = alphabet[raw, 23];
            b211.Content = alphabet[raw, 24];

            // The third button row takes columns 25–34, the end of each alphabet row.
            b31.Content = alphabet[raw, 25];
            b32.Content = alphabet[raw, 26];
            b33.Content = alphabet[raw, 27];
            b34.Content = alphabet[raw, 28];
            b35.Content = alphabet[raw, 29];
            b36.Content = alphabet[raw, 30];
            b37.Content = alphabet[raw, 31];
            b38.Content = alphabet[raw, 32];
            b39.Content = alphabet[raw, 33];
            b310.Content = alphabet[raw, 34];
        }
    }
}
