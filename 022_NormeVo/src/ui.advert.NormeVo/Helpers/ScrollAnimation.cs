/*
 * Maps a plain double attached property onto a ScrollViewer's scroll position, so setting or
 * animating that property scrolls the viewer vertically to the new value.
 */
using System.Windows;
using System.Windows.Controls;
	

namespace ui.advert.NormeVo.Helpers
{
	public static class ScrollAnimation
	{
		private static void OnVerticalOffsetChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// Targets that are not ScrollViewers are ignored.
			ScrollViewer scrollViewer = target as ScrollViewer;
			if (scrollViewer != null)
				scrollViewer.ScrollToVerticalOffset((double)e.NewValue);
		}

		/// <summary>
		/// The default is 0.0, and the callback runs only when the value changes.
		/// </summary>
		public static DependencyProperty VerticalOffsetProperty = DependencyProperty.RegisterAttached("VerticalOffset", typeof(double), typeof(ScrollAnimation), new UIPropertyMetadata(0.0, new PropertyChangedCallback(ScrollAnimation.OnVerticalOffsetChanged)));
	}
}
