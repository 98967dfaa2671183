/*
 * Renders one admin-menu action as a clickable tile and reports that action back to the owner when
 * it is pressed. Initialize must be called first: it saves the callback, stores the ActionButton
 * value in ButtonGrid.Tag, sets the caption, and picks an icon for the value. The mouse-down
 * handler reads the value back from Tag and passes it to the saved callback.
 */
using System.Windows.Controls;
using System.Windows.Input;
using ui.Shared.Helpers;
using ui.Shared.Structs.AdminMenu;
using Helpers;
using System.Windows;
using System;

namespace ui.Shared.Admin.Controls
{
    public partial class GrayButtonControl : UserControl
    {
        /// <summary>
        /// Stays null until Initialize runs, so a click before then is ignored.
        /// </summary>
        event Action<ActionButton> OnClick;

        public GrayButtonControl()
        {
            InitializeComponent();
        }

        public void Initialize(ActionButton button, Action<ActionButton> onClick)
        {
            // Plain assignment, so calling Initialize again replaces the earlier callback instead
            // of adding a second one.
            OnClick = onClick;

            // Tag is the only record of which action this tile stands for; the click handler casts
            // it back to ActionButton.
            ButtonGrid.Tag = button;
            ButtonText.Text = button.GetTypeDescription();
            // A value with no case here leaves ButtonImage.Source unchanged, so the tile keeps
            // whatever image it had before.
            switch (button)
            {
                case ActionButton.TestBillAcceptor:
                    ButtonImage.Source = BitmapLoader.GetImage("TestValidator.png");
                    break;
                case ActionButton.TestPrinter:
                    ButtonImage.Source = BitmapLoader.GetImage("TestPrinter.png");
                    break;
                case ActionButton.TestCoinSolve:
                    ButtonImage.Source = BitmapLoader.GetImage("TestCoinSolve.png");
                    break;
                case ActionButton.TestCoinHopper:
                    ButtonImage.Source = BitmapLoader.GetImage("TestCoinHopper.png");
                    break;
                case ActionButton.EmptyCoinHopper:
                    ButtonImage.Source = BitmapLoader.GetImage("EmptyCoinHopper.png");
                    break;
                case ActionButton.UploadCoinHopper:
                    ButtonImage.Source = BitmapLoader.GetImage("UploadCoinHopper.png");
                    break;
                case ActionButton.TestDispenser:
                    ButtonImage.Source = BitmapLoader.GetImage("TestDispenser.png");
                    break;
                case ActionButton.UploadDispenser:
                    ButtonImage.Source = BitmapLoader.GetImage("UploadDispenser.png");
                    break;
                case ActionButton.TestCashless:
                    ButtonImage.Source = BitmapLoader.GetImage("TestCashless.png");
                    break;
                case ActionButton.DumpCashless:
                    ButtonImage.Source = BitmapLoader.GetImage("DumpCashless.png");
                    break;
                case ActionButton.TestNetwork:
                    ButtonImage.Source = BitmapLoader.GetImage("TestNetwork.png");
                    break;
                case ActionButton.Collect:
                    ButtonImage.Source = BitmapLoader.GetImage("Collect.png");
                    break;
                case ActionButton.EncashmentHistory:
                    ButtonImage.Source = BitmapLoader.GetImage("EncashmentHistory.png");
                    break;
            }
        }

        private void ButtonGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Both checks fail until Initialize has run, which makes early clicks a no-op.
            if (OnClick != null && ButtonGrid.Tag != null)
            {
                // e.ChangedButton is not checked, so any mouse button reaching this handler
                // triggers the action.
                OnClick((ActionButton)ButtonGrid.Tag);
            }
        }
    }
}
