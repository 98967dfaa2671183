/*
 * Shows a search image and animates a row of dots while the window is open. Once the window has
 * loaded, a background delegate loops forever: every 500 ms it advances counter and posts the new
 * dot string to the UI thread through the Dispatcher.
 */
using System;
using System.Threading;
using System.Windows;
using ui.Shared.Helpers;

namespace Configurator.Controls
{
	public partial class WaitWindow
		: Window
	{
		private int counter=1;

		public WaitWindow()
		{
			InitializeComponent();

			this.searchImage.Source	= BitmapLoader.GetImage("FindHardware.png");
		}

		#region Event handlers

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			new Action(UpdateLabel).BeginInvoke(null, null);
		}

		#endregion

		//Gui methods
		private void UpdateLabel()
		{
			while(true)
			{
				Thread.Sleep(TimeSpan.FromMilliseconds(500));
				// Counter starts at 1, so the ticks show 2, 3, 0, then 1 dots and repeat.
				++counter;
				if (counter>=4)
					counter=0;

				var val = string.Empty;
				for (int i = 0; i < counter; i++)
					val += '.';

				// The label belongs to the UI thread, so the update is marshalled there instead of
				// being set from this worker.
				this.Dispatcher.BeginInvoke
				(
					new System.Threading.ThreadStart
					(
						delegate()
						{
							label.Content = val;
						}
					),
					null
				);
			}
		}
	}
}
