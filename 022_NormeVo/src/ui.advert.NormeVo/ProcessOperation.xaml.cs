/*
 * A WPF page that shows a caller-supplied message under logo and back images, and reports a Back
 * press to subscribers of onControlButtonClick when StopWait is called.
 */
#region Usings
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using GUIModel.Model;
using BellaTro.Enums;
using ui.Shared.Structs;


#endregion


namespace ui.advert.NormeVo
{
    public partial class ProcessOperation : Page, IPage
    {

        #region Events

        public event Action<NormeVoControlButton> onControlButtonClick = null;
        

        #endregion

        #region IPage events implementation

        public event Action<NavigationBarButton> OnNavigationBarButtonClick = null;
        public event Action<ControlButton> OnControlButtonClick = null;
        public event Action<GUIElement> OnUIElementClick = null;

        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first because it creates LogoImg, BackImg and MessageTxt,
        /// which the following lines use.
        /// </summary>
        public ProcessOperation(string message)
        {
            InitializeComponent();

            LoteryImageLoader.SetImage(LogoImg, "button//Logo.png", Visibility.Visible, false);
            LoteryImageLoader.SetImage(BackImg, "button//Back.png", Visibility.Visible, false);

            MessageTxt.Text = message;
        }

        #endregion

        #region Event functions

        #region internal functions

        private void ControlButtonClick(NormeVoControlButton cb)
        {
            // The null check lets the page run without a subscriber; the press is then simply
            // dropped.
            if (onControlButtonClick != null)
                onControlButtonClick(cb);
        }


        #endregion

        #endregion

        #region Public functions

        public void StopWait()
        {
            // BeginInvoke queues the event onto the page's dispatcher thread and returns at once,
            // so callers on worker threads don't block and handlers run on the UI thread.
            Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                ControlButtonClick(NormeVoControlButton.Back);
            }));
        }

        #endregion

       
    }
}
