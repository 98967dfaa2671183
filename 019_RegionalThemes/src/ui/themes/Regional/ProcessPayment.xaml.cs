/*
 * WPF code-behind for a payment page that loads its XAML layout, exposes the navigation,
 * control-button and element click events that IPage declares, and on disposal releases only its
 * page header.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ui.Shared.Structs;
using ui.Shared.Controls;
using ui.Shared;
using ui.Shared.PageInterfaces;
using GUIModel.Model;

namespace ui.themes.Regional
{
    /// <summary>
    /// Interaction logic for ProcessPayment.xaml
    /// </summary>
    public partial class ProcessPayment : Page, IPage, IDisposable
    {
        public ProcessPayment()
        {
            // Builds the XAML-declared controls, including pageHeader, which Dispose relies on.
            InitializeComponent();
        }

        #region IPage Members

        public void Dispose()
        {
            this.pageHeader.Dispose();
        }

        public event Action<NavigationBarButton> OnNavigationBarButtonClick;

        public event Action<ControlButton> OnControlButtonClick;

        public event Action<GUIElement> OnUIElementClick;

        #endregion
    }
}
