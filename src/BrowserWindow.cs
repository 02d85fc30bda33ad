using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace XmlViewerHPSFv2
{
	/// <summary>
	/// A borderless window laid over the placeholder, since WebBrowser does not draw inside
	/// MamlWindow, which allows transparency.
	/// </summary>
	public class BrowserWindow : Window
	{
		public WebBrowser WebBrowser;

		//the element whose place on the screen this window takes
		private FrameworkElement placeholder;

		public BrowserWindow(FrameworkElement placeholder)
		{
			this.placeholder = placeholder;
			WindowStyle = WindowStyle.None;
			ShowInTaskbar = false;
			ResizeMode = ResizeMode.NoResize;
			Owner = Window.GetWindow(placeholder);

			WebBrowser = new WebBrowser();
			Content = WebBrowser;
			Show();

			//the placeholder was collapsed until now, so it gets its size in the next layout pass
			OnMaximize();
		}

		/// <summary>
		/// Takes the placeholder's rectangle on the screen, converted from device pixels.
		/// </summary>
		public void OnSizeLocationChanged()
		{
			Matrix fromDevice = PresentationSource.FromVisual(placeholder).CompositionTarget.TransformFromDevice;
			Point topLeft = fromDevice.Transform(placeholder.PointToScreen(new Point(0, 0)));
			Point bottomRight = fromDevice.Transform(placeholder.PointToScreen(new Point(placeholder.ActualWidth, placeholder.ActualHeight)));

			//Rect orders the corners, which a right-to-left window swaps
			Rect rect = new Rect(topLeft, bottomRight);
			Left = rect.Left;
			Top = rect.Top;
			Width = rect.Width;
			Height = rect.Height;
		}

		//waits until the window has been laid out with its new padding
		public void OnMaximize()
		{
			Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(OnSizeLocationChanged));
		}
	}
}
