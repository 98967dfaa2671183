/*
 * Header of a wizard page that shows a logo, the current step name and four step indicators.
 */
using System.Windows.Controls;
using System.Windows.Media;
using ui.Shared.Helpers;

namespace Configurator.Controls
{
	public partial class WizardHeader
		: UserControl
	{
		public WizardHeader()
		{
			InitializeComponent();

			this.logoImage.Source = ImageCache.GetBitmapImage("KitLogo.png");
		}

		public void SetStepName(string text)
		{
			this.stepName.Content = text;
		}

		/// <summary>
		/// Colours one of four ellipses green for step numbers 1 to 4; other numbers do nothing.
		/// Earlier steps keep their fill, so calling it with 3 after 2 leaves both green.
		/// </summary>
		public void SetActiveStep(int number)
		{
			switch (number)
			{
				case 1: { this.ellipse1.Fill = (Brush)new BrushConverter().ConvertFrom("#20AA0E"); } break;
				case 2: { this.ellipse2.Fill = (Brush)new BrushConverter().ConvertFrom("#20AA0E"); } break;
				case 3: { this.ellipse3.Fill = (Brush)new BrushConverter().ConvertFrom("#20AA0E"); } break;
				case 4: { this.ellipse4.Fill = (Brush)new BrushConverter().ConvertFrom("#20AA0E"); } break;
			}
		}
	}
}
