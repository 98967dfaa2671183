// Stand-in for the FontAwesome.WPF library, which no package registry serves: the ImageAwesome element that the
// lottery screens place in XAML, with the Icon and Spin properties they set. It draws a plain open circle for
// every icon (the font's glyphs are not reproduced) and turns it while Spin is set.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.fontawesome.io/icons/", "FontAwesome.WPF")]

namespace FontAwesome.WPF
{
	public enum FontAwesomeIcon
	{
		None,
		Refresh,
		Spinner
	}

	public class ImageAwesome : Image
	{
		public static readonly DependencyProperty IconProperty =
			DependencyProperty.Register("Icon", typeof(FontAwesomeIcon), typeof(ImageAwesome), new PropertyMetadata(FontAwesomeIcon.None));

		public static readonly DependencyProperty SpinProperty =
			DependencyProperty.Register("Spin", typeof(bool), typeof(ImageAwesome), new PropertyMetadata(false, OnSpinChanged));

		public ImageAwesome()
		{
			var arc = new PathGeometry();
			var figure = new PathFigure { StartPoint = new Point(8, 0) };
			figure.Segments.Add(new ArcSegment(new Point(0, 8), new Size(8, 8), 0, true, SweepDirection.Clockwise, true));
			arc.Figures.Add(figure);
			Source = new DrawingImage(new GeometryDrawing(null, new Pen(Brushes.Gray, 2), arc));
			RenderTransformOrigin = new Point(0.5, 0.5);
			RenderTransform = new RotateTransform();
		}

		public FontAwesomeIcon Icon
		{
			get { return (FontAwesomeIcon)GetValue(IconProperty); }
			set { SetValue(IconProperty, value); }
		}

		public bool Spin
		{
			get { return (bool)GetValue(SpinProperty); }
			set { SetValue(SpinProperty, value); }
		}

		private static void OnSpinChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
		{
			var rotation = (RotateTransform)((ImageAwesome)element).RenderTransform;
			var turn = (bool)e.NewValue ? new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever } : null;
			rotation.BeginAnimation(RotateTransform.AngleProperty, turn);
		}
	}
}
