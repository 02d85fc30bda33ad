/*
 * A custom-chrome window that shows a help topic, either as parsed MAML content or in a hosted
 * browser for URL topics and topics with a matching HTML file. State is shared through
 * Application.Current.Properties: "topicID", "currentPath", "xmlDoc" and "browserWindow".
 * Window_Loaded stores "browserWindow", and every maximize, size and location handler looks it up
 * so the browser view follows the window. Two grips resize by mouse capture. A Win32 message hook
 * fits the maximized bounds to the monitor work area. Back pops the last entry of
 * MamlParser.contentList and re-renders it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Xml;
using XmlViewerHPSFv2.Controls;
using System.IO;

namespace XmlViewerHPSFv2
{
	/// <summary>
	/// Interaction logic for MamlWindow.xaml
	/// </summary>
	public partial class MamlWindow : System.Windows.Window
	{
		#region Variable Declarations
		/// <summary>
		/// Lower limit enforced by the grip handlers. The WM_GETMINMAXINFO handler uses the
		/// window's own MinWidth and MinHeight, not these fields.
		/// </summary>
		private double WindowMinwidth=200;
		private double WindowMinheight=200;

		//state to dynamically resize the window
		private bool isResizing = false;
		/// <summary>
		/// Press position in the coordinates of the grip being dragged, and it is not reset during
		/// a drag. The grip moves with the window edge, so each move measures only the new offset.
		/// Pressing at X=5 and moving 20 right gives stopPt.X=25, and Width grows by 20. The grip
		/// then shifts 20, so the next position is 5 again.
		/// </summary>
		private Point startPt;

		//object to hold htm window for HTML navigation
		private BrowserWindow wbo;
		private WebBrowser wb;

		//settings object
		csSettings SFSettings = new csSettings();
		#endregion

		#region Window / User Control Events
		/// <summary>
		/// InitializeComponent must run first so the named elements exist. setTranslationFiles must
		/// run before any getResourceTranslation call.
		/// </summary>
		public MamlWindow()
		{
			InitializeComponent();

			//set resources based on language used
			SFSettings.setTranslationFiles();

            //use right-to-left layout for bidirectional languages
            if (SFSettings.isBidirectionalLanguage() == true)
            {
                // Mirrors the layout of the whole window, including the grips and buttons.
                this.FlowDirection = FlowDirection.RightToLeft;
            }

            //subscribe to source initialized and set minwidth/height with the window so it can't get smaller
            SourceInitialized += new EventHandler(StyleWindow_SourceInitialized);

			//resize and location changes
			this.SizeChanged += new SizeChangedEventHandler(MamlWindow_SizeChanged);
            // The size and location handlers forward each change to the browser window once one
            // exists.
            LocationChanged += new EventHandler(MamlWindow_LocationChanged);

			//set text
			ucFeedback.Content =  SFSettings.getResourceTranslation("COMMON_Feedback_short");
			txtShowAll.Text = SFSettings.getResourceTranslation("Viewer_Show_all");
			txtHideAll.Text = SFSettings.getResourceTranslation("Viewer_Hide_all");
			txtBack.Text = SFSettings.getResourceTranslation("COMMON_Back");
			// The year is read from the clock once, at construction.
			txtCopyright.Text = "©"+DateTime.Now.Year.ToString()+" Northwind Traders";

			//if we are offline then hide feedback buttons
			if (csSettings.isCFAvailable() == false)
			{
				btnFeedback.Visibility = Visibility.Collapsed;
				ucFeedback.Visibility = Visibility.Collapsed;
			}

			// For qtp automated testing - set the data = to topicID
			automatedTestingLabel.Content = (string)Application.Current.Properties["topicID"];
		}

		/// <summary>
		/// Capturing the mouse keeps the move and up events coming to this grip after the pointer
		/// leaves it. Only a left-button press starts a drag.
		/// </summary>
		private void grip_RMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
			{
				System.Windows.Input.Mouse.Capture(grip_r);
				startPt = e.GetPosition(grip_r);
				isResizing = true;
			}
		}

		private void grip_RMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (isResizing)
			{
				Point stopPt = e.GetPosition(this.grip_r);
				// Clamp example: Width 300, startPt.X 5, stopPt.X -200 gives 95, which is not
				// above 200, so Width becomes 200.
				if (this.Width + stopPt.X - startPt.X > WindowMinwidth)
				{
					this.Width = this.Width + (stopPt.X - startPt.X);
				}
				else
				{
					this.Width = WindowMinwidth;
				}
				// The flag is cleared before capture is released, so no late move event resizes
				// the window again.
				isResizing = false;
				grip_r.ReleaseMouseCapture();
			}
		}

		/// <summary>
		/// Live resize while the button is held. The release handler applies the same rule once
		/// more.
		/// </summary>
		private void grip_RMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (isResizing)
			{
				Point stopPt = e.GetPosition(this.grip_r);
				if (this.Width + stopPt.X - startPt.X > WindowMinwidth)
				{
					this.Width = this.Width + (stopPt.X - startPt.X);
				}
				else
				{
					this.Width = WindowMinwidth;
				}
			}
		}

		/// <summary>
		/// The bottom grip mirrors the right grip, using Y and Height instead of X and Width.
		/// </summary>
		private void grip_BMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
			{
				System.Windows.Input.Mouse.Capture(grip_b);
				startPt = e.GetPosition(grip_b);
				isResizing = true;
			}
		}

		private void grip_BMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (isResizing)
			{
				Point stopPt = e.GetPosition(this.grip_b);
				// Same clamp as the right grip. With Height 250 and a drag of -80 the result is
				// 170, so Height becomes 200.
				if (this.Height + stopPt.Y - startPt.Y > WindowMinheight)
				{
					this.Height = this.Height + (stopPt.Y - startPt.Y);
				}
				else
				{
					this.Height = WindowMinheight;
				}
				isResizing = false;
				grip_b.ReleaseMouseCapture();
			}
		}

		private void grip_BMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (isResizing)
			{
				Point stopPt = e.GetPosition(this.grip_b);
				if (this.Height + stopPt.Y - startPt.Y > WindowMinheight)
				{
					this.Height = this.Height + (stopPt.Y - startPt.Y);
				}
				else
				{
					this.Height = WindowMinheight;
				}
			}
		}

		/// <summary>
		/// DragMove returns once the button is released. A second click arriving with ClickCount 2
		/// then toggles between maximized and normal.
		/// </summary>
		private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			DragMove();
			if (e.ClickCount == 2)
			{
				if (WindowState == WindowState.Normal)
				{
					WindowState = WindowState.Maximized;

					if (Application.Current.Properties["browserWindow"] != null)
					{
						// The browser window is told only after WindowState changes, so it sees
						// the new bounds.
						BrowserWindow wbo = (BrowserWindow)Application.Current.Properties["browserWindow"];
						wbo.OnMaximize();
					}
				}
				else
				{
					WindowState = WindowState.Normal;

					if (Application.Current.Properties["browserWindow"] != null)
					{
						BrowserWindow wbo = (BrowserWindow)Application.Current.Properties["browserWindow"];
						wbo.OnSizeLocationChanged();
					}
				}
			}
		}

		/// <summary>
		/// Same toggle as a double-click on the window, without the drag.
		/// </summary>
		private void Max_button_Click(object sender, RoutedEventArgs e)
		{
			if (WindowState == WindowState.Normal)
			{
				WindowState = WindowState.Maximized;

				if (Application.Current.Properties["browserWindow"] != null)
				{
					BrowserWindow wbo = (BrowserWindow)Application.Current.Properties["browserWindow"];
					wbo.OnMaximize();
				}
			}
			else
			{
				WindowState = WindowState.Normal;

				if (Application.Current.Properties["browserWindow"] != null)
				{
					BrowserWindow wbo = (BrowserWindow)Application.Current.Properties["browserWindow"];
					wbo.OnSizeLocationChanged();
				}
			}
		}

		private void SetonMaximizeBorder()
		{
			//when maximized the border background is shown in black

			brdMain.Background = Brushes.Black;
		}

		/// <summary>
		/// The visibility of the maximize button stands in for the maximized state. SizeChanged
		/// hides that button while the window is maximized.
		/// </summary>
		internal void MamlWindow_LocationChanged(Object sender, EventArgs e)
		{
			// this is needed for the maximize button on the browser window
			if (PART_MaximizeButton.Visibility == Visibility.Collapsed)
			{
				if (Application.Current.Properties["browserWindow"] != null)
				{
					BrowserWindow wbo = (BrowserWindow)Application.Current.Properties["browserWindow"];
					wbo.OnMaximize();
				}
			}
			else
			{
				if (Application.Current.Properties["browserWindow"] != null)
				{
					BrowserWindow wbo = (BrowserWindow)Application.Current.Properties["browserWindow"];
					wbo.OnSizeLocationChanged();
				}
			}
		}

		/// <summary>
		/// Swaps the chrome for each state: black background, padding and the restore button when
		/// maximized. The else branch puts back the transparent, unpadded look.
		/// </summary>
		internal void MamlWindow_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (WindowState == WindowState.Maximized)
			{
				SetonMaximizeBorder();
				brdMain.Padding = new Thickness(10);
				PART_MaximizeButton.Visibility = Visibility.Collapsed;
				PART_RestoreButton.Visibility = Visibility.Visible;
				close_in_corner.Width = 6;

				if (Application.Current.Properties["browserWindow"] != null)
				{
					BrowserWindow wbo = (BrowserWindow)Application.Current.Properties["browserWindow"];
					wbo.OnMaximize();
				}
			}
			else
			{
				brdMain.Background = System.Windows.Media.Brushes.Transparent;
				brdMain.Padding = new Thickness(0);
				PART_MaximizeButton.Visibility = Visibility.Visible;
				PART_RestoreButton.Visibility = Visibility.Collapsed;
				close_in_corner.Width = 16;

				if (Application.Current.Properties["browserWindow"] != null)
				{
					BrowserWindow wbo = (BrowserWindow)Application.Current.Properties["browserWindow"];
					wbo.OnSizeLocationChanged();
				}
			}
		}

		/// <summary>
		/// The hook needs a native handle, and SourceInitialized is the first point at which one
		/// exists.
		/// </summary>
		void StyleWindow_SourceInitialized(object sender, EventArgs e)
		{
			HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
			if (source != null)
			{
				source.AddHook(WindowProc);
			}
		}

		/// <summary>
		/// Only WM_GETMINMAXINFO is marked handled. Other messages leave handled false and so get
		/// their normal processing.
		/// </summary>
		nint WindowProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
		{
			switch (msg)
			{

				case Win32.WM_GETMINMAXINFO:
					WmGetMinMaxInfo(hwnd, lParam);
					handled = true;
					break;

			}

			return (System.IntPtr)0;
		}

		private void WmGetMinMaxInfo(nint hwnd, nint lParam)
		{
			// The native structure is copied into a managed value, edited, and written back to the
			// same pointer at the end.
			Win32.MINMAXINFO mmi = (Win32.MINMAXINFO)System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(Win32.MINMAXINFO));

			// Adjust the maximized size and position to fit the work area of the correct monitor
			int MONITOR_DEFAULTTONEAREST = 0x00000002;
			// The nearest monitor is used, so a window spanning two screens maximizes onto the one
			// it mostly covers.
			nint monitor = Win32.MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
			if (monitor != System.IntPtr.Zero)
			{
				Win32.MONITORINFO monitorInfo = new Win32.MONITORINFO();
				Win32.GetMonitorInfo(monitor, monitorInfo);
				Win32.RECT rcWorkArea = monitorInfo.rcWork;
				Win32.RECT rcMonitorArea = monitorInfo.rcMonitor;
				// The maximize position is taken relative to the monitor origin. With a 40-pixel
				// taskbar on the left, the work area Left is 40 and the monitor Left is 0, so the
				// window maximizes at x=40.
				mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.Left - rcMonitorArea.Left);
				mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.Top - rcMonitorArea.Top);

				// The maximized size equals the work area, so the taskbar stays visible. A
				// 1920-wide monitor minus that taskbar gives 1880.
				mmi.ptMaxSize.x = Math.Abs(rcWorkArea.Right - rcWorkArea.Left);
				mmi.ptMaxSize.y = Math.Abs(rcWorkArea.Bottom - rcWorkArea.Top);

				// Keeps the larger of WPF MinWidth/MinHeight, truncated to int, and the system's
				// minimum tracking size.
				mmi.ptMinTrackSize.x = Math.Max((int)this.MinWidth, mmi.ptMinTrackSize.x);
				mmi.ptMinTrackSize.y = Math.Max((int)this.MinHeight, mmi.ptMinTrackSize.y);
			}
			// fDeleteOld is true, so the old contents at lParam are freed before the copy.
			Marshal.StructureToPtr(mmi, lParam, true);
		}

		private void Min_button_Click(object sender, RoutedEventArgs e)
		{
			this.WindowState = System.Windows.WindowState.Minimized;
		}

		private void close_button_Click(object sender, RoutedEventArgs e)
		{
			// Shutdown ends the whole application, not just this window.
			System.Windows.Application.Current.Shutdown();
		}

		private void close_in_corner_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// The right-corner close acts on a single click.
			if (e.ClickCount == 1)
			{
				Application.Current.Shutdown();
			}
		}

		private void close_in_left_corner_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// The left-corner close needs a double-click.
			if (e.ClickCount == 2)
			{
				Application.Current.Shutdown();
			}
		}

		private void btnFeedback_Click(object sender, RoutedEventArgs e)
		{
			// When FileFound is not true, the feedback topic is the topicID with "_404" appended.
			if (csSettings.FileFound != true)
			{
				SFSettings.loadHPCustomerFeedback(csSettings.CustomerFeedbackType.Application, csSettings.CustomerFeedbackLaunchPoint.Viewer, (string)Application.Current.Properties["topicID"]+"_404");
			}
			else
			{
				SFSettings.loadHPCustomerFeedback(csSettings.CustomerFeedbackType.Application, csSettings.CustomerFeedbackLaunchPoint.Viewer, (string)Application.Current.Properties["topicID"]);
			}
			
		}

		private void btnBack_Click(object sender, RoutedEventArgs e)
		{
			// Takes the last entry of contentList, the most recent one. The list must not be empty
			// here; the back button is hidden once it empties.
			MamlParser mp = MamlParser.contentList[MamlParser.contentList.Count - 1];

			// The global document and topic are restored before the re-parse, so the window and
			// properties agree on the current topic.
			Application.Current.Properties["xmlDoc"] = mp.xmlDoc;
			Application.Current.Properties["topicID"] = mp._topicID;

			mp.parseMAML(-1, this, mp.xmlDoc.DocumentElement);

			//remove this item from the list
			MamlParser.contentList.Remove(mp);

			// No history is left, so the back button is hidden.
			if (MamlParser.contentList.Count == 0)
			{
				this.btnBack.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Reaches only direct children of MAMLContent that are MAMLAccordion. Then the visible
		/// link is swapped for its opposite.
		/// </summary>
		private void lnkExpand_Click(object sender, RoutedEventArgs e)
		{
			//open all expanders
			foreach (UIElement element in MAMLContent.Children)
			{
				if (element is MAMLAccordion)
				{
					MAMLAccordion macc = (MAMLAccordion)element;
					macc.MAMLExpander.IsExpanded = true;
				}
			}

			//set visible 
			lnkExpand.Visibility = Visibility.Collapsed;
			lnkCollapse.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Mirror of lnkExpand_Click: it closes each top-level accordion and swaps the links back.
		/// </summary>
		private void lnkCollapse_Click(object sender, RoutedEventArgs e)
		{
			//close all expanders
			foreach (UIElement element in MAMLContent.Children)
			{
				if (element is MAMLAccordion)
				{
					MAMLAccordion macc = (MAMLAccordion)element;
					macc.MAMLExpander.IsExpanded = false;
				}
			}

			//set visible
			lnkExpand.Visibility = Visibility.Visible;
			lnkCollapse.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// There are three outcomes. A URL topic goes to the browser. A topic with an HTML file
		/// goes to the browser with its title. Any other topic leaves the MAML view untouched.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{   
			//see if the topicID is a URL
			if (isURL((string)Application.Current.Properties["topicID"]))
			{
				//hide elements
				MAMLsv.Visibility = Visibility.Collapsed;
				// The browser view takes the place of the MAML scroll area, and zoom is hidden.
				wbWrapper.Visibility = Visibility.Visible;
				zoom.Visibility = Visibility.Collapsed;
				ucAppName.Content = "";     //<-- setting this blank means there is nothing to show when it is maximized

				wbo = new BrowserWindow(wbWrapper);
				// Stored globally so the size, location and maximize handlers can find it.
				Application.Current.Properties["browserWindow"] = wbo;
				// Marks the topic as found, so feedback uses the plain topicID without "_404".
				csSettings.FileFound = true;

				//navigate to the target web page
				wbo.WebBrowser.Navigate(new Uri((string)Application.Current.Properties["topicID"]));
			}
			else
			{
				//to correctly show an html topic we need to check if there is an html file with this name first

				string htmlPath = getHTMLPath();
				// getHTMLPath returns null when no file exists, and then the browser view is not
				// set up.
				if (htmlPath != null)
				{
					//hide elements
					MAMLsv.Visibility = Visibility.Collapsed;
					wbWrapper.Visibility = Visibility.Visible;
					zoom.Visibility = Visibility.Collapsed;
					// getTitle reads the same file again; it is called only after the path was
					// found here.
					ucAppName.Content = getTitle();     //<-- MUST show a title or the title bar will dissapear when it is maximized

					wbo = new BrowserWindow(wbWrapper);
					Application.Current.Properties["browserWindow"] = wbo;
					csSettings.FileFound = true;

					//navigate to the html file
					wbo.WebBrowser.Navigate(new System.Uri(htmlPath));


				}
			}
		}
		#endregion 

		#region Functions

		#region URL HTML
		/// <summary>
		/// Case-insensitive substring test, so a scheme anywhere in the string counts, not just at
		/// the start.
		/// </summary>
		private bool isURL(string entry)
		{
			if (entry.ToLower().Contains("http://") || entry.ToLower().Contains("https://"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Builds currentPath plus the language folder plus topicID plus ".html", and returns the
		/// full path if that file exists, or null. With currentPath "C:\help" and language "en" the
		/// result is "C:\help\en\&lt;topic&gt;.html". A path already containing "\en\" is left
		/// unchanged.
		/// </summary>
		private string getHTMLPath()
		{
			//get the currently loaded topic
			string currentTopic = (string)Application.Current.Properties["topicID"];

			//make sure the asl language is contained in the path!
			string asl = SFSettings.getAslLanguage();
			string currentPath = (string)Application.Current.Properties["currentPath"];

			// The language folder is added only when "\asl\" is not already in the path, and a
			// backslash is added only if one is missing.
			if (!currentPath.Contains("\\" + asl + "\\"))
			{
				if (currentPath.EndsWith("\\") == false)
				{
					currentPath = currentPath + "\\" + asl + "\\";
				}
				else
				{
					currentPath = currentPath + asl + "\\";
				}
			}

			string path = currentPath + currentTopic + ".html";

			if (File.Exists(path))
			{
				FileInfo fi = new FileInfo(path);
				// FileInfo.FullName returns an absolute path, which the Uri constructor needs for
				// a local file.
				return fi.FullName;
			}

			return null;

		}

		private string getTitle()
		{
			string path = getHTMLPath();

			//adding the UTF8 parameter solves the character encodingissues between german and french
			string htmlDoc = File.ReadAllText(path, System.Text.Encoding.UTF8);

			//<title> text </title>, in any case; without one the topic ID is the title
			int start = htmlDoc.IndexOf("<title>", StringComparison.OrdinalIgnoreCase);
			int end = htmlDoc.IndexOf("</title>", StringComparison.OrdinalIgnoreCase);
			if (start < 0 || end < start)
			{
				return (string)Application.Current.Properties["topicID"];
			}
			// 7 is the length of "<title>". For "<title>Help</title>", start is 0 and end is 11,
			// so the length is 4 and the title is "Help".
			int lengthOfText = end - start - 7;
			string title = htmlDoc.Substring(start + 7, lengthOfText);

			return title;
		}
		#endregion URL HTML

		#endregion Functions
	}

}
