/*
 * Shows one admin-menu status: the given text with an icon chosen by status type.
 */
using System.Windows.Controls;

using Core.Control.Statuses;

using ui.Shared.Helpers;

namespace ui.Shared.Admin.Controls
{
    public partial class TerminalStatusControl : UserControl
    {
        public TerminalStatusControl(AdminMenuStatusType type, string text)
        {
            // InitializeComponent must run first, since StatusText and StatusImage exist only
            // after it.
            InitializeComponent();

            StatusText.Text = text;
            // Error, Info and FatalError each load their own icon through BitmapLoader. Any other
            // type leaves StatusImage.Source unchanged.
            switch (type)
            {
                case AdminMenuStatusType.Error:
                    StatusImage.Source = BitmapLoader.GetImage("Warning.png");
                    break;
                case AdminMenuStatusType.Info:
                    StatusImage.Source = BitmapLoader.GetImage("Information.png");
                    break;
                case AdminMenuStatusType.FatalError:
                    StatusImage.Source = BitmapLoader.GetImage("Cancel.png");
                    break;
            }
        }
    }
}
