using System.IO;
using System.Windows;

namespace XmlViewerHPSFv2
{
	/// <summary>
	/// Starts the viewer: the topic ID first, then the content folder (the current directory when left out).
	/// </summary>
	public partial class App : Application
	{
		private void Application_Startup(object sender, StartupEventArgs e)
		{
			//MamlWindow's constructor reads topicID, so it is set first
			Properties["topicID"] = e.Args[0];
			Properties["currentPath"] = e.Args.Length > 1 ? e.Args[1] : Directory.GetCurrentDirectory();

			MamlWindow window = new MamlWindow();
			MamlParser.showTopic(window, e.Args[0]);
			window.Show();
		}
	}
}
