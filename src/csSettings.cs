using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Xml;

namespace XmlViewerHPSFv2
{
	/// <summary>
	/// Translations, language, topic files and customer feedback. Kept free of WPF.
	/// </summary>
	public class csSettings
	{
		public enum CustomerFeedbackType
		{
			Application
		}

		public enum CustomerFeedbackLaunchPoint
		{
			Viewer
		}

		//whether the file of the topic being shown was found
		public static bool FileFound;

		//texts of the UI language by id
		private Dictionary<string, string> translations = new Dictionary<string, string>();

		/// <summary>
		/// English first, then the UI language over it, so a text missing from a language stays English.
		/// </summary>
		public void setTranslationFiles()
		{
			loadTranslationFile("en");
			loadTranslationFile(getAslLanguage());
		}

		private void loadTranslationFile(string language)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Translations", language + ".xml");
			if (File.Exists(path) == false)
			{
				return;
			}

			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			foreach (XmlElement text in doc.DocumentElement.SelectNodes("text"))
			{
				translations[text.GetAttribute("id")] = text.InnerText;
			}
		}

		public string getResourceTranslation(string id)
		{
			string text;
			if (translations.TryGetValue(id, out text) == true)
			{
				return text;
			}
			return id;
		}

		public string getAslLanguage()
		{
			return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		}

		public bool isBidirectionalLanguage()
		{
			return CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
		}

		/// <summary>
		/// Loads &lt;topicID&gt;.xml from the folder where MamlWindow.getHTMLPath looks for the .html,
		/// or returns null, with FileFound false, where there is none.
		/// </summary>
		public XmlDocument loadMAMLFile(string currentPath, string topicID)
		{
			//the asl folder is appended only when the path does not hold it already
			string asl = getAslLanguage();
			if (currentPath.Contains(Path.DirectorySeparatorChar + asl + Path.DirectorySeparatorChar) == false)
			{
				currentPath = Path.Combine(currentPath, asl);
			}

			string path = Path.Combine(currentPath, topicID + ".xml");
			FileFound = File.Exists(path);
			if (FileFound == false)
			{
				return null;
			}

			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			return doc;
		}

		//no feedback while the computer is offline
		public static bool isCFAvailable()
		{
			return NetworkInterface.GetIsNetworkAvailable();
		}

		public void loadHPCustomerFeedback(CustomerFeedbackType type, CustomerFeedbackLaunchPoint launchPoint, string topicID)
		{
			Process.Start(new ProcessStartInfo(getCustomerFeedbackUrl(type, launchPoint, topicID)) { UseShellExecute = true });
		}

		/// <summary>
		/// The customerFeedbackUrl setting of Settings.xml with the feedback's values as its query.
		/// </summary>
		internal string getCustomerFeedbackUrl(CustomerFeedbackType type, CustomerFeedbackLaunchPoint launchPoint, string topicID)
		{
			XmlDocument settings = new XmlDocument();
			settings.Load(Path.Combine(AppContext.BaseDirectory, "Settings.xml"));
			string url = settings.DocumentElement["customerFeedbackUrl"].InnerText.Trim();

			return url + "?type=" + Uri.EscapeDataString(type.ToString())
				+ "&launchPoint=" + Uri.EscapeDataString(launchPoint.ToString())
				+ "&topicID=" + Uri.EscapeDataString(topicID)
				+ "&language=" + Uri.EscapeDataString(getAslLanguage());
		}
	}
}
