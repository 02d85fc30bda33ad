/*
 * Declares the WM_GETMINMAXINFO message number, the native POINT, MINMAXINFO, RECT and MONITORINFO
 * layouts, and two user32 imports. A caller gets a window's monitor handle from MonitorFromWindow,
 * then passes it to GetMonitorInfo to read that monitor's full and work rectangles.
 */
using System.Runtime.InteropServices;

namespace XmlViewerHPSFv2
{
	/// <summary>
	/// The user32 calls and structures that MamlWindow uses to fit the maximized window to the work area.
	/// </summary>
	public static class Win32
	{
		public const int WM_GETMINMAXINFO = 0x0024;

		/// <summary>
		/// Sequential layout keeps the fields in the order user32 reads them, so reordering any
		/// field shifts every value after it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct POINT
		{
			public int x;
			public int y;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct MINMAXINFO
		{
			public POINT ptReserved;
			public POINT ptMaxSize;
			public POINT ptMaxPosition;
			public POINT ptMinTrackSize;
			public POINT ptMaxTrackSize;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class MONITORINFO
		{
			/// <summary>
			/// GetMonitorInfo reads cbSize to learn which structure it was given, so it must hold
			/// the marshaled size before the call.
			/// </summary>
			public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
			public RECT rcMonitor;
			public RECT rcWork;
			public int dwFlags;
		}

		[DllImport("user32.dll")]
		public static extern nint MonitorFromWindow(nint hwnd, int dwFlags);

		[DllImport("user32.dll")]
		public static extern bool GetMonitorInfo(nint hMonitor, [In, Out] MONITORINFO lpmi);
	}
}
