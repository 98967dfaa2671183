/*
 * Shows one admin-menu button as a WPF control. Initialize stores the click callback, keeps the
 * button value in the grid's Tag, sets the caption from the value's description and picks an icon
 * for it. A mouse press on the grid hands that value back to the callback, so clicks do nothing
 * until Initialize has run.
 */
using System;
using System.Windows.Controls;

using Helpers;
using ui.Shared.Helpers;
using ui.Shared.Structs.AdminMenu;

namespace ui.Shared.Admin.Controls
{
    /// <summary>
    /// Interaction logic for ControlButtonControl.xaml
    /// </summary>
    public partial class ControlButtonControl
    {
        #region Events

        /// <summary>
        /// Holds only the callback from the latest Initialize call, because assignment replaces
        /// rather than adds a handler.
        /// </summary>
        private event Action<ControlButton> OnClick;

        #endregion

        #region Constructors and Destructors

        public ControlButtonControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Methods

        public void Initialize(ControlButton button, Action<ControlButton> onClick)
        {
            this.OnClick = onClick;

            // The click handler reads the value back from Tag, and a null Tag keeps an
            // uninitialized control inert.
            this.ButtonGrid.Tag = button;

            this.ButtonText.Text = button.GetTypeDescription();

            // Values without a case leave ButtonImage.Source unchanged.
            switch (button)
            {
                case ControlButton.Update:
                    this.ButtonImage.Source = BitmapLoader.GetImage("Update.png");
                    break;

                case ControlButton.Restart:
                    this.ButtonImage.Source = BitmapLoader.GetImage("Restart.png");
                    break;

                case ControlButton.LaunchConfigurator:
                    this.ButtonImage.Source = BitmapLoader.GetImage("Configurator.png");
                    break;

                case ControlButton.DeleteSettings:
                    this.ButtonImage.Source = BitmapLoader.GetImage("Delete.png");
                    break;

                case ControlButton.Close:
                    this.ButtonImage.Source = BitmapLoader.GetImage("Close.png");
                    break;

                case ControlButton.Exit:
                    this.ButtonImage.Source = BitmapLoader.GetImage("ExitButton.png");
                    break;
            }
        }

        #endregion

        #region Methods

        private void ButtonGrid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The press is not filtered by mouse button, so any button triggers the callback.
            if (this.OnClick != null && this.ButtonGrid.Tag != null)
            {
                this.OnClick((ControlButton)this.ButtonGrid.Tag);
            }
        }

        #endregion
    }
}
