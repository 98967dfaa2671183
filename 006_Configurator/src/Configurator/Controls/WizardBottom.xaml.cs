/*
 * Bottom bar of a wizard page with two buttons whose text and images the owning page can replace
 * or hide. Clicks are reported through OnButtonClick as a WizardBottomButtonType instead of
 * exposing the buttons, so an owner subscribes once and switches on the value.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Configurator.Structs;
using ui.Shared.Helpers;

namespace Configurator.Controls
{
	public partial class WizardBottom
		: UserControl
	{
		public WizardBottom()
		{
			InitializeComponent();

			this.applyImage.Source	= BitmapLoader.GetImage("Apply.png");
			this.cancelImage.Source	= BitmapLoader.GetImage("Cancel.png");
		}

		/// <summary>
		/// The left button uses the cancel label and image; image is a file name passed to
		/// BitmapLoader.
		/// </summary>
		public void SetLeftButton(string label, string image)
		{
			this.cancelLabel.Content= label;
			this.cancelImage.Source	= BitmapLoader.GetImage(image);
		}
		public void SetRightButton(string label, string image)
		{
			this.applyLabel.Content = label;
			this.applyImage.Source	= BitmapLoader.GetImage(image);
		}

		public void HideLeftButton()
		{
			this.LeftButton.Visibility	= Visibility.Collapsed;
		}
		public void HideRightButton()
		{
			this.RightButton.Visibility	= Visibility.Collapsed;
		}

		public event Action<WizardBottomButtonType> OnButtonClick;
		#region Event handlers

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// This handler reports Exit and the other reports Apply; nothing is raised when there
			// are no subscribers.
			if (OnButtonClick != null)
				OnButtonClick(WizardBottomButtonType.Exit);
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			if (OnButtonClick != null)
				OnButtonClick(WizardBottomButtonType.Apply);
		}

		#endregion
	}
}
